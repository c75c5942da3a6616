/*
 * Disables 2D physics contacts between the Player and EnemyCollider layers globally at start, so
 * bodies on those layers pass through each other.
 */
using UnityEngine;

public class HurdlePlayerIgnoreCollider : MonoBehaviour
{
    public HurdlePlayer player;

    private void Start()
    {
        int playerLayer = LayerMask.NameToLayer("Player");
        int EnemyColliderLayer = LayerMask.NameToLayer("EnemyCollider");
        Physics2D.IgnoreLayerCollision(playerLayer, EnemyColliderLayer, true);
    }
}
