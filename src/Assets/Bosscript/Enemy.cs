using UnityEngine;

public class Enemy : MonoBehaviour
{
    [SerializeField] private float life = 100f; // Vida do boss

    // Método para causar dano ao boss
    public void TakeDamage(float damage)
    {
        life -= damage;
        // Zero or below kills. At 15 per hit, the seventh hit leaves -5 and ends the fight.
        if (life <= 0)
        {
            Debug.Log("GANHOU!!!");
            Destroy(gameObject);
        }
    }
}
