/*
 * Counts the player's money. Touching a Money-tagged trigger adds a random drop. Each addition
 * plays the Bump animation, copies the total to PlayerManager and updates the text.
 */
using TMPro;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class MoneyCounter : MonoBehaviour
{
    [SerializeField] private int minMoneyDrop = 3;
    [SerializeField] private int maxMoneyDrop = 5;
    [SerializeField] TextMeshProUGUI moneyText;

    Animator animator;

    private int money;
    
    #region Collisions
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Money"))
        {
            AddMoneyDefaultAmount();
        }
    }

    #endregion

    #region Counter

    public void AddMoneyDefaultAmount()
    {
        if (!animator)
        {
            animator = GetComponent<Animator>();
        }

        // Random.Range on ints excludes the max, hence the +1: with 3 and 5 the drop is 3, 4 or 5.
        money += Random.Range(minMoneyDrop, maxMoneyDrop + 1);

        UpdateMoneyThings();
    }

    public void AddMoney(int amount)
    {
        if (!animator)
        {
            animator = GetComponent<Animator>();
        }

        money += amount;

        UpdateMoneyThings();
    }

    void UpdateMoneyThings()
    {
        animator.SetTrigger("Bump");

        PlayerManager.Instance.money = money;

        // Pads to four digits, so 42 shows as 0042, while 12345 shows all five digits.
        moneyText.text = money.ToString("0000");
    }

    #endregion
}
