/*
 * Projectile driven by a Rigidbody2D velocity that is set once, which hurts only the opposing
 * side: shots flagged as the player's damage objects tagged Boss, and the rest damage objects
 * tagged Player. It destroys itself on such a hit or when no camera renders it any longer.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    [SerializeField] private float damage = 5f; // Dano do projétil

    public bool isPlayerBullet = true;
    private Rigidbody2D rb;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        if (rb == null)
        {
            Debug.LogError("Bullet precisa ter um Rigidbody2D!");
        }
    }

    public float GetBulletDamage()
    {
        return damage;
    }

    public void SetDirection(Vector3 direction, float bulletSpeed)
    {
        // The direction is normalized here, so bulletSpeed alone sets the magnitude; rb comes from
        // Awake, which runs during Instantiate before the shooter calls this.
        rb.linearVelocity = direction.normalized * bulletSpeed;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Contacts with any other tag are ignored, so the bullet flies on through them.
        if (isPlayerBullet)
        {
            if (collision.gameObject.CompareTag("Boss"))
            {
                Enemy enemy = collision.gameObject.GetComponent<Enemy>();
                if (enemy != null)
                {
                    enemy.TakeDamage(damage);
                }
                Destroy(gameObject);
            }
        }
        else
        {
            if (collision.gameObject.CompareTag("Player"))
            {
                PlayerController player = collision.gameObject.GetComponent<PlayerController>();
                if (player != null)
                {
                    player.TakeDamage(damage);
                }
                Destroy(gameObject);
            }
        }
    }

    private void OnBecameInvisible()
    {
        Destroy(gameObject);
    }
}
