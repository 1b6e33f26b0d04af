using UnityEngine;

/// <summary>
/// Flies in a straight line fixed at spawn time, disappears after 10 seconds, and takes three
/// bullet hits to destroy.
/// </summary>
public class Summoner : MonoBehaviour
{
    [SerializeField] private float moveSpeed = 5f; // Define a velocidade aqui
    private Vector3 moveDirection; // Direção do movimento
    private float lifeSummoner = 3; // Define a vida como 3
    float lifeTime = 10; // Tempo de vida do summoner

    /// <summary>
    /// The direction is computed once and does not follow the player. Without this call
    /// moveDirection stays zero and the summoner only waits out its lifetime.
    /// </summary>
    public void Initialize(Vector3 playerPosition)
    {
        // Calcula a direção do movimento em relação ao jogador
        moveDirection = (playerPosition - transform.position).normalized;
    }

    private void Update()
    {
        // Move o summoner na direção calculada
        transform.position += moveDirection * moveSpeed * Time.deltaTime;

        lifeTime -= Time.deltaTime;
        if (lifeTime <= 0)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Verifica se o objeto com o qual ele colidiu é um projétil
        if (collision.gameObject.CompareTag("Bullet"))
        {
            lifeSummoner -= 1; // Reduz a vida em 1 ponto

            // Destrói o projétil que colidiu com o summoner
            Destroy(collision.gameObject);

            // Verifica se a vida chegou a 0 ou menos
            if (lifeSummoner <= 0)
            {
                Destroy(gameObject); // Destrói o summoner
            }
        }
    }
}
