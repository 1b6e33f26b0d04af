using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
    [SerializeField] private Rigidbody2D rig;
    [SerializeField] private Transform groundCheck;
    [SerializeField] private LayerMask groundLayer;
    [SerializeField] private GameObject bulletPrefab;
    [SerializeField] private Transform firePoint;
    [SerializeField] private Transform bossTransform; // Referência ao boss

    [SerializeField] private float moveSpeed = 5f;
    [SerializeField] private float jumpForce = 10f;
    private float horizontalInput;
    private bool isGrounded;
    private bool canJump;

    [SerializeField] private float bulletSpeed = 10f; // Velocidade do projétil
    [SerializeField] private float shootWindow = 1f; // Tempo em que o jogador pode atirar
    [SerializeField] private float shootCooldown = 5f; // Tempo de espera após a janela de tiro
    private bool canShoot = true;
    private bool shootingWindowActive;

    private float life = 50f;
    private int facingDirection = 1;

    private void Start()
    {
        // Replaces the serialized rig with the Rigidbody2D on this object.
        rig = GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }

        // Movimento lateral
        horizontalInput = Input.GetAxisRaw("Horizontal");

        // Verifica se o jogador está no chão (mais simples e confiável)
        isGrounded = Physics2D.OverlapCircle(groundCheck.position, 0.2f, groundLayer);

        // Permite pular apenas se estiver no chão e não estiver subindo
        if (isGrounded && rig.linearVelocity.y <= 0)
        {
            // Requiring non-positive vertical velocity stops a second jump in the frames right
            // after takeoff, while the ground check circle still overlaps the ground.
            canJump = true;
        }
        else
        {
            canJump = false;
        }

        // Pular
        if (canJump && Input.GetButtonDown("Jump"))
        {
            // Only vertical velocity is replaced here. Horizontal speed comes from FixedUpdate.
            rig.linearVelocity = new Vector2(rig.linearVelocity.x, jumpForce);
            canJump = false; // Garante que o pulo seja único por toque no chão
        }

        // Tiro
        if (Input.GetMouseButtonDown(0) && canShoot)
        {
            Shoot();
        }

        FlipTowardsBoss(); // Vira em direção ao boss
    }

    private void FixedUpdate()
    {
        // Horizontal velocity is set directly on each physics step while vertical velocity is
        // kept, so gravity and jumps still act.
        rig.linearVelocity = new Vector2(horizontalInput * moveSpeed, rig.linearVelocity.y);
    }

    /// <summary>
    /// Shots follow the mouse. The first shot opens a window of shootWindow seconds with unlimited
    /// shots, and then shooting is blocked for shootCooldown seconds. With the defaults, a shot at
    /// 0 s allows more until 1 s and blocks them until 6 s.
    /// </summary>
    private void Shoot()
    {
        // Calcula a direção até o mouse
        Vector2 direction = (Camera.main.ScreenToWorldPoint(Input.mousePosition) - firePoint.position).normalized;

        // Instancia o projétil e configura a direção
        GameObject newBullet = Instantiate(bulletPrefab, firePoint.position, Quaternion.identity);
        Bullet bulletScript = newBullet.GetComponent<Bullet>();

        if (bulletScript != null)
        {
            bulletScript.isPlayerBullet = true; // Indica que é um projétil do jogador
            bulletScript.SetDirection(direction, bulletSpeed); // Define a direção para o mouse
        }

        // Caps the bullet's life at 3 seconds even while it stays on screen.
        Destroy(newBullet, 3f); // Destroi o projétil após 3 segundos

        // Inicia a janela de tiro se ainda não estiver ativa
        if (!shootingWindowActive)
        {
            StartCoroutine(ShootingWindow());
        }
    }

    private IEnumerator ShootingWindow()
    {
        shootingWindowActive = true;
        yield return new WaitForSeconds(shootWindow); // Tempo livre para atirar

        // canShoot stays true during the window, so only the cooldown blocks input.
        canShoot = false;
        yield return new WaitForSeconds(shootCooldown); // Espera o cooldown

        canShoot = true;
        shootingWindowActive = false;
    }


    // Vira o jogador na direção do chefe com base na posição
    private void FlipTowardsBoss()
    {
        if (bossTransform == null) return;

        // Determina a direção com base na posição do boss em relação ao jogador
        if (bossTransform.position.x < transform.position.x && facingDirection != -1)
        {
            // Strict comparisons leave the facing unchanged when both x positions are equal.
            // facingDirection keeps the scale from being rewritten every frame.
            facingDirection = -1;
            transform.localScale = new Vector3(-10, 10, 1); // Vira o jogador para a esquerda
        }
        else if (bossTransform.position.x > transform.position.x && facingDirection != 1)
        {
            facingDirection = 1;
            transform.localScale = new Vector3(10, 10, 1); // Vira o jogador para a direita
        }
    }

    // Método para causar dano ao jogador
    public void TakeDamage(float damage)
    {
        // life starts at 50 and is not serialized. Reloading the scene restores it along with
        // every other object.
        life -= damage;
        if (life <= 0)
        {
            Debug.Log("PERDEU!!!");
            RestartScene();
        }
    }

    private void RestartScene()
    {
        // Reinicia a cena atual
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }


    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Permite pular ao tocar em qualquer objeto da camada do chão
        if (((1 << collision.gameObject.layer) & groundLayer) != 0)
        {
            // groundLayer is a bit mask, so the object's layer index is shifted into a single bit
            // and tested against it.
            canJump = true; // Permite pular novamente ao tocar no chão
        }

        // Verifica colisão com o boss
        if (collision.gameObject.CompareTag("Enemy"))
        {
            // Applied once per contact start, not for every frame of contact.
            TakeDamage(10); // Causa dano de 10 pontos
        }
    }

}
