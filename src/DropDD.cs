/*
 * Flies toward the object tagged MoneyCounter and is destroyed on touching its trigger, which
 * counts the coin and requests the coin sound.
 */
using UnityEngine;

public class DropDD : MonoBehaviour
{
    private Transform target;

    [SerializeField] private float coinSpeed = 4f;

    private void Awake()
    {
        target = GameObject.FindGameObjectWithTag("MoneyCounter").transform;
    }

    private void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, target.transform.position, coinSpeed * Time.deltaTime);

        // If the game is lost while the coin is still flying, the default amount is credited at
        // once and the coin is removed.
        if (SingletonSemiGod<GameManager>.Instance.Lost)
        {
            target.gameObject.GetComponent<MoneyCounter>().AddMoneyDefaultAmount();
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("MoneyCounter"))
        {
            Destroy(gameObject);
            AudioManager._coinCollection = true;
            AchievementManager.countCoin++;
        }
    }
}
