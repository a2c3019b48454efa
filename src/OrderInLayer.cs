/*
 * Raises this sprite's sorting order while a Player-tagged collider is inside its trigger, and
 * restores the default order when it leaves.
 */
using UnityEngine;

public class OrderInLayer : MonoBehaviour
{
    [SerializeField]
    int _defaultOrder;
    [SerializeField]
    int _OverColliderOrder;
    SpriteRenderer sprite;
    // Start is called before the first frame update
    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
        // The sprite starts at the default order, whatever value the renderer held before.
        sprite.sortingOrder = _defaultOrder;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Player"))
        {
            sprite.sortingOrder = _OverColliderOrder;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            sprite.sortingOrder = _defaultOrder;
        }
    }
}
