using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Wanders to random points inside movementBounds and, every moveBeforeAttackTime seconds, runs one
/// of five attacks to completion before wandering again.
/// </summary>
public class BossController : MonoBehaviour
{
    [Header("Referências")]
    [SerializeField] private Transform player;
    [SerializeField] private GameObject bulletPrefab;
    [SerializeField] private GameObject summonerPrefab;
    [SerializeField] private Transform firePoint;
    [SerializeField] private Sprite normalSprite;  // Sprite normal do Boss
    [SerializeField] private Sprite attackSprite;  // Sprite de ataque do Boss
    [SerializeField] private Sprite summonerSprite; // Sprite de invocador
    private SpriteRenderer spriteRenderer; // Referência ao SpriteRenderer
    private Enemy enemyScript; // Referência ao script Enemy

    [Header("Configurações de Movimento")]
    [SerializeField] private float moveSpeed = 2f;
    [SerializeField] private float changeTargetInterval = 3f;
    /// <summary>
    /// Covers x from -21 to 21 and y from -4.5 to 9. Both wandering targets and teleports are drawn
    /// from it.
    /// </summary>
    [SerializeField] private Rect movementBounds = new Rect(-21f, -4.5f, 42f, 13.5f); 

    [Header("Configurações de Ataque")]
    [SerializeField] private float moveBeforeAttackTime = 5f;
    [SerializeField] private float bulletSpeed = 10f;


    private Vector3 targetPos;  // Posição para onde o Boss está se movendo
    private bool isAttacking = false; // Controle para o ataque

    private void Start()
    {
        enemyScript = GetComponent<Enemy>(); // Obtém a referência do Enemy
        if (enemyScript == null)
        {
            Debug.LogError("O componente Enemy não foi encontrado no GameObject do Boss!");
        }

        // Buscar o SpriteRenderer automaticamente
        spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer == null)
        {
            Debug.LogError("SpriteRenderer não encontrado!");
        }

        PickNewTarget(); // Definir um ponto de movimento aleatório
        // Picks a new target every changeTargetInterval seconds. Picks that fall during an attack
        // are skipped, so after an attack the boss heads for the target chosen before it.
        InvokeRepeating(nameof(PickNewTarget), changeTargetInterval, changeTargetInterval);

        StartCoroutine(BossBehavior()); // Iniciar o comportamento do Boss
    }

    private void Update()
    {
        // Virar o Boss para o lado do jogador
        if (player != null)
        {
            if (player.position.x > transform.position.x)
            {
                // The scale magnitude of 10 is fixed here, and only the sign of x flips to mirror
                // the sprite. When both x positions are equal the boss faces left.
                transform.localScale = new Vector3(10, 10, 1); // Virado para a direita
            }
            else
            {
                transform.localScale = new Vector3(-10, 10, 1); // Virado para a esquerda
            }
        }

        // Movimento horizontal e vertical aleatório
        if (!isAttacking)
        {
            // While an attack runs, only the attack coroutine moves the transform, so wandering
            // does not fight the dash or the teleports.
            transform.position = Vector3.MoveTowards(transform.position, targetPos, moveSpeed * Time.deltaTime);
        }
    }

    private void PickNewTarget()
    {
        // Evita movimento durante o ataque
        if (isAttacking) return;

        // Escolher um ponto de movimento aleatório dentro dos limites definidos pelo retângulo
        float randomX = Random.Range(movementBounds.xMin, movementBounds.xMax);
        float randomY = Random.Range(movementBounds.yMin, movementBounds.yMax);

        // Atualizar a direção do movimento para o novo alvo
        targetPos = new Vector3(randomX, randomY, transform.position.z);
    }

    private IEnumerator BossBehavior()
    {
        while (true)
        {
            // Espera um tempo antes de iniciar o ataque
            yield return new WaitForSeconds(moveBeforeAttackTime);
            // Set before the attack starts so Update and PickNewTarget stand down for its whole
            // duration.
            isAttacking = true;

            // Escolher um ataque aleatório (1 a 5)
            int attackType = Random.Range(1, 6);
            // Integer Random.Range excludes the upper bound, so attackType is 1 to 5 and every
            // case is reachable.
            switch (attackType)
            {
                case 1:
                    // Yielding on the nested coroutine makes the loop wait until the attack
                    // finishes before restoring the sprite and clearing isAttacking.
                    yield return StartCoroutine(Attack1_ShootFourTimes());
                    break;
                case 2:
                    yield return StartCoroutine(Attack2_Dash());
                    break;
                case 3:
                    yield return StartCoroutine(Attack3_SummonEnemies());
                    break;
                case 4:
                    yield return StartCoroutine(Attack4_TeleportAndShoot());
                    break;
                case 5:
                    yield return StartCoroutine(Attack5_AuraDamage());
                    break;
            }

            // Volta ao sprite "normal" após o ataque
            if (spriteRenderer != null)
            {
                spriteRenderer.sprite = normalSprite;
            }

            isAttacking = false; // Encerra o ataque
        }
    }

    private IEnumerator Attack1_ShootFourTimes()
    {
        // Altera o sprite para o de ataque
        if (spriteRenderer != null)
        {
            spriteRenderer.sprite = attackSprite; // Altera para sprite de ataque
        }

        yield return new WaitForSeconds(0.2f); // Pequeno delay para o sprite de ataque aparecer

        // Dispara 4 vezes a cada 1 segundo
        for (int i = 0; i < 4; i++)
        {
            // Four shots one second apart, so with the opening delay this attack lasts about 4.2
            // seconds.
            ShootAtPlayer();
            yield return new WaitForSeconds(1f);
        }
    }

    private IEnumerator Attack2_Dash()
    {
        // Move na vertical até o y do jogador
        Vector3 newPos = new Vector3(transform.position.x, player.position.y, transform.position.z);
        // newPos holds the player's y from the moment the attack began, so the boss lines up with
        // where the player was, not where the player is now.
        while (Vector3.Distance(transform.position, newPos) > 0.1f)
        {
            transform.position = Vector3.MoveTowards(transform.position, newPos, moveSpeed * Time.deltaTime);
            yield return null;
        }

        // Dash horizontal em direção ao jogador
        float originalSpeed = moveSpeed;
        // Triples the shared speed for the dash. It is restored right after so wandering resumes
        // at the configured speed.
        moveSpeed *= 3; // Velocidade do dash
        // Uses the player's x at the moment the vertical move ends.
        Vector3 dashTarget = new Vector3(player.position.x, transform.position.y, transform.position.z);
        while (Vector3.Distance(transform.position, dashTarget) > 0.1f)
        {
            transform.position = Vector3.MoveTowards(transform.position, dashTarget, moveSpeed * Time.deltaTime);
            yield return null;
        }
        moveSpeed = originalSpeed;
    }
    private IEnumerator Attack3_SummonEnemies()
    {
        if (spriteRenderer != null)
        {
            spriteRenderer.sprite = summonerSprite;
        }

        Camera mainCamera = Camera.main;
        float offscreenOffset = 2f; // Distância fora da tela
        float spawnX = 0f;
        float minY = 0f;
        float maxY = 0f;

        // Determina a posição de spawn (fora da câmera à direita)
        if (mainCamera != null)
        {
            // orthographicSize is half the view height. With a size of 10 and a 16:9 aspect, the
            // view is 20 by about 35.6 units, and spawnX lands about 19.8 units right of the
            // camera center.
            float cameraHeight = 2f * mainCamera.orthographicSize;
            float cameraWidth = cameraHeight * mainCamera.aspect;

            // Fora da câmera à direita
            spawnX = mainCamera.transform.position.x + (cameraWidth / 2f) + offscreenOffset;

            // Dentro da tela verticalmente
            minY = mainCamera.transform.position.y - cameraHeight / 2f;
            maxY = mainCamera.transform.position.y + cameraHeight / 2f;
        }
        else
        {
            // Se não encontrar a câmera, usa um valor fixo baseado em movementBounds
            spawnX = movementBounds.xMax + 5f;
            minY = movementBounds.yMin;
            maxY = movementBounds.yMax;
        }

        // Escolhe uma Y inicial aleatória
        float currentY = Random.Range(minY, maxY);

        // One summoner spawns per whole second begun, so a duration of 3.5 gives four summoners at
        // 0, 1, 2 and 3 seconds. The range yields 3 to 6 summoners.
        float summonDuration = Random.Range(3f, 6f); // Duração da invocação (3 a 6 segundos)
        float elapsed = 0f;

        while (elapsed < summonDuration)
        {
            // Invoca o summoner na posição X atual e Y aleatória
            Vector3 summonPosition = new Vector3(spawnX, currentY, 0f);
            // Summoners are placed at z 0 regardless of the boss's z.
            GameObject summonerObj = Instantiate(summonerPrefab, summonPosition, Quaternion.identity);
            Summoner summonerScript = summonerObj.GetComponent<Summoner>();
            if (summonerScript != null)
            {
                summonerScript.Initialize(player.position);
            }

            yield return new WaitForSeconds(1f); // Delay de 1 segundo entre cada invocação
            elapsed += 1f;

            // Atualiza Y aleatoriamente para a próxima invocação
            if (mainCamera != null)
            {
                // The camera height is read again for each spawn because the camera size can
                // change during the attack. spawnX stays as computed at the start.
                float cameraHeight = 2f * mainCamera.orthographicSize;
                currentY = Random.Range(mainCamera.transform.position.y - cameraHeight / 2f, mainCamera.transform.position.y + cameraHeight / 2f);
            }
            else
            {
                currentY = Random.Range(movementBounds.yMin, movementBounds.yMax);
            }
        }

        // Pequeno delay antes de retomar os ataques
        yield return new WaitForSeconds(1f);
    }

    private IEnumerator Attack4_TeleportAndShoot()
    {
        // Five teleports of about 1.2 seconds each make this attack last about 6 seconds.
        int teleportCount = 5;
        for (int i = 0; i < teleportCount; i++)
        {
            // Escolher um ponto aleatório para o teleporte
            float randomX = Random.Range(movementBounds.xMin, movementBounds.xMax);
            float randomY = Random.Range(movementBounds.yMin, movementBounds.yMax);

            // Teleporta para a posição aleatória
            transform.position = new Vector3(randomX, randomY, transform.position.z);

            yield return new WaitForSeconds(0.2f); // Pequeno delay antes do ataque

            // Altera o sprite para o de ataque
            if (spriteRenderer != null)
            {
                spriteRenderer.sprite = attackSprite; // Altera para sprite de ataque
            }

            // Atira no jogador
            ShootAtPlayer();
            yield return new WaitForSeconds(1f);
        }
    }

    private IEnumerator Attack5_AuraDamage()
    {
        float auraDuration = 3f; // Duração da aura
        float auraDamageInterval = 0.5f; // A cada 0.5 segundos
        float damagePerTick = 5f; // Dano por tick

        float elapsed = 0f;

        // Altera o sprite para o de ataque
        if (spriteRenderer != null)
        {
            spriteRenderer.sprite = attackSprite; // Altera para sprite de ataque
        }

        // The range check runs before each wait, so ticks land at 0, 0.5 … 2.5 seconds. That is
        // six ticks of 5, up to 30 damage if the player stays within 5 units.
        while (elapsed < auraDuration)
        {
            // Verifica se o jogador está dentro do raio de 5 unidades
            if (Vector3.Distance(transform.position, player.position) <= 5f)
            {
                PlayerController playerController = player.GetComponent<PlayerController>();
                if (playerController != null)
                {
                    playerController.TakeDamage(damagePerTick); // Aplica o dano
                }
            }

            elapsed += auraDamageInterval;
            yield return new WaitForSeconds(auraDamageInterval); // Espera até o próximo tick
        }
    }

    // Função para atirar no jogador
    private void ShootAtPlayer()
    {
        Vector3 shootPos = firePoint != null ? firePoint.position : transform.position;
        // Returns before changing the sprite, so nothing visible happens without a bullet prefab
        // or a player.
        if (bulletPrefab == null || player == null) return;

        // Altera o sprite para o de ataque
        if (spriteRenderer != null)
        {
            spriteRenderer.sprite = attackSprite; // Altera para sprite de ataque
        }

        // Calcula a direção para o jogador
        Vector3 direction = (player.position - shootPos).normalized;

        // Instancia o projétil
        GameObject bullet = Instantiate(bulletPrefab, shootPos, Quaternion.identity);
        Bullet bulletScript = bullet.GetComponent<Bullet>();
        if (bulletScript != null)
        {
            // Marked as not a player bullet so it only damages objects tagged "Player".
            bulletScript.isPlayerBullet = false;
            bulletScript.SetDirection(direction, bulletSpeed);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Bullet"))
        {
            // Any object tagged "Bullet" touching the boss costs it 10 health, whatever that
            // bullet's own damage value is.
            enemyScript.TakeDamage(10f); // Causa 10 pontos de dano no Boss
            Destroy(collision.gameObject); // Remove o projétil após colisão
        }
    }
}
