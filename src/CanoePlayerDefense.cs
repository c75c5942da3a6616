/*
 * A shield child enabled by SetItem(7). On enable it makes the player invulnerable and resets to 5
 * hit points at full opacity. A Spear is destroyed and costs 1, and an EnemyPlayer costs 2. When
 * hit points drop below 1, the shield clears the player's invulnerability and deactivates.
 */
using UnityEngine;

public class CanoePlayerDefense : MonoBehaviour
{
    public CanoePlayer player;
    private int hitPoint;
    private Color color;

    void OnEnable()
    {
        player.DefenseEnable(true);
        hitPoint = 5;
        color = GetComponent<SpriteRenderer>().color;
        color = new Color(1, 1, 1, 1);
        GetComponent<SpriteRenderer>().color = color;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if ((other.tag != "Spear") && (other.tag != "EnemyPlayer")) return;

        if (other.tag == "Spear") {
            if (other.GetComponent<CanoeBullet>()) {
                other.GetComponent<CanoeBullet>().Die();
            }

            if (other.GetComponent<CanoeEnemyBullet>()) {
                other.GetComponent<CanoeEnemyBullet>().DestroyObj();
            }

            hitPoint--;
        } else if (other.tag == "EnemyPlayer") {
            hitPoint -= 2;
        }
        Debug.Log("defense : " + hitPoint);
        // Alpha follows the remaining points out of 5. For example, 3 points give 0.6, and the
        // shield turns off below 1.
        color = new Color(1, 1, 1, (float)hitPoint / 5);
        GetComponent<SpriteRenderer>().color = color;
        if (hitPoint < 1) {
            player.DefenseEnable(false);
            this.gameObject.SetActive(false);
        }
    }
}
