/*
 * Moves a pickup around the screen and cycles what it gives. MoveItem sets a fresh random velocity
 * every 0.5 s, Update steers the item back whenever it leaves the camera limits computed in Start,
 * and ChangeItemType advances itemType every 3 s while updating the label and tint. When the
 * Player touches it, the current itemType goes to CanoePlayer.SetItem and the object is
 * deactivated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CanoeItem : MonoBehaviour
{
    public Text ItemNameText;
    private SpriteRenderer renderer;

    int itemType;

    /// <summary>
    /// Keys 1 to 7 map item types to label text; itemCount must equal the highest key so the wrap
    /// in ChangeItemType never asks for a missing key.
    /// </summary>
    Dictionary<int, string> itemName = new Dictionary<int, string>()
    {
        {1, "Point"},
        {2, "Tripple"},
        {3, "invincible"},
        {4, "Child"},
        {5, "Death"},
        {6, "PowerUp"},
        {7, "Shield"},
    };

    int itemCount = 7;

    CanoePlayer player;

    // カメラ
    Camera mainCamera;
    float limitTop;
    float limitBottom;
    float limitRight;
    float limitLeft;

    float moveX;
    float moveY;

    bool isGetItem;

    // Use this for initialization
    void Start()
    {
        renderer = GetComponent<SpriteRenderer>();
        renderer.color = new Color(1f, 1f, 0, 1);
        itemType = 1;
        ItemNameText.text = itemName[itemType];

        player = GameObject.FindGameObjectWithTag("Player").GetComponent<CanoePlayer>();

        GameObject cameraObject = GameObject.Find("Main Camera");
        this.mainCamera = cameraObject.GetComponent<Camera>();

        // Each limit is a world coordinate from a screen corner with its y negated. With the
        // camera centered on y = 0, the negated bottom y equals the top edge, and vice versa.
        limitTop = this.getScreenTopLeft().y;
        limitBottom = this.getScreenBottomRight().y;
        limitRight = this.getScreenBottomRight().x;
        limitLeft = this.getScreenTopLeft().x;

        moveX = transform.position.x;
        moveY = transform.position.y;
        StartCoroutine(MoveItem());
        StartCoroutine(ChangeItemType());
    }

    private IEnumerator MoveItem()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);

            // The direction in degrees becomes a velocity through cos and sin; e.g. 90 degrees at
            // speed 5 gives (0, 5), straight up.
            var direction = Random.Range(1f, 360f);
            float speed = Random.Range(3f, 10f);

            Vector2 v;
            v.x = Mathf.Cos(Mathf.Deg2Rad * direction) * speed;
            v.y = Mathf.Sin(Mathf.Deg2Rad * direction) * speed;

            this.GetComponent<Rigidbody2D>().velocity = v;
        }
    }

    private IEnumerator ChangeItemType()
    {
        while (true)
        {
            yield return new WaitForSeconds(3);
            // Wraps from 7 back to 1, so the full cycle repeats every 21 seconds.
            itemType++;
            if (itemType > itemCount)
            {
                itemType = 1;
            }
            ItemNameText.text = itemName[itemType];
            switch (itemType)
            {
                case 1:
                    renderer.color = new Color(1f, 1f, 0, 1);
                    break;
                case 2:
                    renderer.color = new Color(0, 0, 1f, 1);
                    break;
                case 3:
                    renderer.color = new Color(0, 1f, 0, 1f);
                    break;
                case 4:
                    renderer.color = new Color(1f, 0, 0, 1f);
                    break;
                case 5:
                    renderer.color = new Color(0, 0, 0, 1);
                    break;
                case 6:
                    renderer.color = new Color(1f, 1f, 1, 1);
                    break;
                case 7:
                    renderer.color = new Color(1, 0.68235296f, 0, 1);
                    break;
                default:
                    break;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

        float direction;
        float speed = 10f;

        // Only the first crossed limit is handled per frame, x before y. The item is pushed back
        // inward at speed 10; e.g. direction 0 gives velocity (10, 0), toward the right.
        // MoveItem's random redirections can still send it out again.
        if (this.transform.position.x < this.limitLeft)
        {
            direction = 0f;
            limitMove(direction, speed);
        }
        else if (this.transform.position.x > this.limitRight)
        {
            direction = 180;
            limitMove(direction, speed);
        }
        else if (this.transform.position.y > this.limitTop)
        {
            direction = 270;
            limitMove(direction, speed);
        }
        else if (this.transform.position.y < limitBottom)
        {
            direction = 90;
            limitMove(direction, speed);
        }
    }

    void limitMove(float direction, float speed)
    {
        Vector2 v;

        v.x = Mathf.Cos(Mathf.Deg2Rad * direction) * speed;
        v.y = Mathf.Sin(Mathf.Deg2Rad * direction) * speed;

        this.GetComponent<Rigidbody2D>().velocity = v;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Only a Player collider triggers the pickup. The object is disabled right after SetItem,
        // so one contact gives one item.
        if (!isGetItem && other.tag != "Player") return;
        isGetItem = true;
        // アイテムを拾う処理を記述
        Debug.Log("item get : " + itemType);
        player.SetItem(itemType);
        gameObject.SetActive(false);
    }

    Vector3 getScreenTopLeft()
    {
        Vector3 topleft = this.mainCamera.ScreenToWorldPoint(Vector3.zero);
        topleft.Scale(new Vector3(1, -1, 1));
        return topleft;
    }

    Vector3 getScreenBottomRight()
    {
        Vector3 bottomright = this.mainCamera.ScreenToWorldPoint(
            new Vector3(Screen.width, Screen.height, 0));
        bottomright.Scale(new Vector3(1, -1, 1));
        return bottomright;
    }
}
