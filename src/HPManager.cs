/*
 * Keeps a hit-point count clamped between zero and maxHP, filled to maxHP at Start. Health bars
 * read it through the fields or getters, and game code changes it with Heal, Hurt and SetMaxHP.
 */
using UnityEngine;

public class HPManager : MonoBehaviour
{
    public int maxHP = 10;
    public int currentHP;

    public ParticleSystem ps;
    
    // Start is called before the first frame update
    void Start()
    {
        currentHP = maxHP;
    }

    public void Heal(int num)
    {
        currentHP += num;
        if(currentHP > maxHP)
        {
            currentHP = maxHP;
        }
    }
    public void Hurt(int num)
    {
        // The particle effect plays on every hit, even one that deals zero damage.
        ps.Play();
        currentHP -= num;
        if(currentHP <= 0)
        {
            currentHP = 0;
        }
    }
    public int CurrentHP()
    {
        return currentHP;
    }
    public int MaxHP()
    {
        return maxHP;
    }
    public void SetMaxHP(int value)
    {
        maxHP = value;
        currentHP = value;
    }
}
