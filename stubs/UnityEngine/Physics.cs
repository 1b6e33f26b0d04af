// Stand-in simples do motor Unity: corpos, caixas de colisão e contatos 2D, sem motor de física.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 linearVelocity;
        public float gravityScale = 1f;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    // Caixa centrada no transform; a escala não é aplicada
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public static class Physics2D
    {
        private static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (BoxCollider2D box in Engine.Components<BoxCollider2D>())
            {
                Vector3 center = box.transform.position;
                float dx = Math.Max(Math.Abs(point.x - center.x) - box.size.x / 2, 0);
                float dy = Math.Max(Math.Abs(point.y - center.y) - box.size.y / 2, 0);
                if (((1 << box.gameObject.layer) & layerMask) != 0 && dx * dx + dy * dy <= radius * radius)
                {
                    return box;
                }
            }
            return null;
        }

        // Quanto duas caixas se sobrepõem em x e em y (negativo: separadas)
        private static Vector2 Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector3 d = a.transform.position - b.transform.position;
            return new Vector2((a.size.x + b.size.x) / 2 - Math.Abs(d.x), (a.size.y + b.size.y) / 2 - Math.Abs(d.y));
        }

        internal static void Step()
        {
            // Corpos primeiro: cada par tem o corpo à frente e é ele quem recebe a mensagem primeiro
            List<BoxCollider2D> boxes = Engine.Components<BoxCollider2D>().OrderBy(box => box.GetComponent<Rigidbody2D>() == null).ToList();
            // Each body is pushed out only of colliders that have no Rigidbody2D, so two bodies
            // pass through each other, whereas Unity would make them collide.
            foreach (Rigidbody2D body in Engine.Components<Rigidbody2D>())
            {
                body.linearVelocity.y -= 9.81f * body.gravityScale * Engine.deltaTime;
                Transform t = body.transform;
                t.position += (Vector3)body.linearVelocity * Engine.deltaTime;
                BoxCollider2D own = body.GetComponent<BoxCollider2D>();
                if (own == null || own.isTrigger)
                {
                    continue;
                }
                // Empurra o corpo para fora dos sólidos e tira a velocidade contra eles
                foreach (BoxCollider2D solid in boxes.Where(box => !box.isTrigger && box.GetComponent<Rigidbody2D>() == null))
                {
                    Vector2 overlap = Overlap(own, solid);
                    Vector3 p = t.position, s = solid.transform.position;
                    if (overlap.x <= 0 || overlap.y <= 0)
                    {
                        continue;
                    }
                    if (overlap.x < overlap.y)
                    {
                        float side = p.x < s.x ? -1 : 1;
                        t.position = new Vector3(s.x + side * (own.size.x + solid.size.x) / 2, p.y, p.z);
                        body.linearVelocity.x = body.linearVelocity.x * side < 0 ? 0 : body.linearVelocity.x;
                    }
                    else
                    {
                        float side = p.y < s.y ? -1 : 1;
                        t.position = new Vector3(p.x, s.y + side * (own.size.y + solid.size.y) / 2, p.z);
                        body.linearVelocity.y = body.linearVelocity.y * side < 0 ? 0 : body.linearVelocity.y;
                    }
                }
            }

            // Contatos novos: encostar e ficar apoiado é um contato só
            var touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            // Only entry is reported here: no Stay or Exit messages are sent, unlike in Unity.
            for (int i = 0; i < boxes.Count && boxes[i].GetComponent<Rigidbody2D>() != null; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    Vector2 overlap = Overlap(a, b);
                    if (overlap.x < 0 || overlap.y < 0)
                    {
                        continue;
                    }
                    touching.Add((a, b));
                    if (contacts.Contains((a, b)))
                    {
                        continue;
                    }
                    if (a.isTrigger || b.isTrigger)
                    {
                        Engine.Send(a.gameObject, "OnTriggerEnter2D", b);
                        Engine.Send(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        Engine.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                        Engine.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                    }
                }
            }
            contacts = touching;
        }
    }
}
