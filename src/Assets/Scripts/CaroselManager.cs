using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lays the items on a ring around this object and keeps the item at frontIndex in front, at local
/// +z.
/// </summary>
public class CaroselManager : MonoBehaviour {

    //distance of the items from the centre of the carosel
    [SerializeField] private float radius = 1.0f;
    //time the items take to fade in
    [SerializeField] private float fadeTime = 0.5f;

    //the item visuals on the carosel
    private Transform[] items = new Transform[0];
    //index of the item in front of the carosel
    private int frontIndex;

    //take the item visuals, put them on the carosel and turn the start item to the front
    public void setupCarousel(Transform[] newItems, int startIndex) {
        // The previous visuals are destroyed before the new ones are taken, so a second setup
        // never leaves old items on the ring.
        clearCarousel();

        items = newItems;
        for (int a = 0; a < items.Length; a++) {
            items[a].SetParent(transform, false);
        }

        // An out-of-range start index sticks to the nearest end. For example, 7 with 5 items
        // becomes 4. With no items the index is 0.
        frontIndex = items.Length > 0 ? Mathf.Clamp(startIndex, 0, items.Length - 1) : 0;
        placeItems();
    }

    //turn the carosel one item to the left, the previous item comes to the front
    public void rotateTheCarouselLeft() {
        if (items.Length == 0)
            return;
        // Length is added before the modulo so the result stays non-negative. From index 0 it
        // wraps to the last item instead of -1.
        frontIndex = (frontIndex - 1 + items.Length) % items.Length;
        placeItems();
    }

    //turn the carosel one item to the right, the next item comes to the front
    public void rotateTheCarouselRight() {
        if (items.Length == 0)
            return;
        frontIndex = (frontIndex + 1) % items.Length;
        placeItems();
    }

    //destroy all item visuals on the carosel
    public void clearCarousel() {
        for (int a = 0; a < items.Length; a++) {
            if (items[a] != null)
                Destroy(items[a].gameObject);
        }
        items = new Transform[0];
        frontIndex = 0;
    }

    //fade the item visuals in
    public void playFade() {
        for (int a = 0; a < items.Length; a++) {
            if (items[a] == null)
                continue;
            Graphic[] graphics = items[a].GetComponentsInChildren<Graphic>();
            for (int g = 0; g < graphics.Length; g++) {
                // Snapping alpha to zero with no duration first makes every fade start from
                // invisible, whatever alpha the graphic had.
                graphics[g].CrossFadeAlpha(0.0f, 0.0f, true);
                graphics[g].CrossFadeAlpha(1.0f, fadeTime, true);
            }
        }
    }

    //lay the items in a ring around the carosel, the front item at +z, each item facing out
    private void placeItems() {
        // Items are spread evenly around the full circle. With 4 items each is 90 degrees from the
        // next.
        float step = 360.0f / items.Length;
        for (int a = 0; a < items.Length; a++) {
            if (items[a] == null)
                continue;
            // Subtracting frontIndex puts the front item at angle 0. The same rotation is used for
            // position and facing, so each item faces outward.
            Quaternion angle = Quaternion.Euler(new Vector3(0, (a - frontIndex) * step, 0));
            items[a].localPosition = angle * (Vector3.forward * radius);
            items[a].localRotation = angle;
        }
    }
}
