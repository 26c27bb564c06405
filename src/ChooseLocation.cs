/*
 * Keeps a map index between 0 and mapCount, lets the two buttons step it, and each frame eases the
 * panel and the indicator dot toward the entries for that index. Awake loads BraviLinetting's
 * preferences before Start reads BraviLinetting.Map, so the picker opens on the stored choice, and
 * every accepted step is written back through BraviLinetting.SetMap.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scrolls a map picker panel and indicator dot to the selected map and stores the choice in
/// BraviLinetting.
/// </summary>
public class ChooseLocation : MonoBehaviour
{
    public int indexLocation;
    public int mapCount;
    public float scrollSpeed;
    public Button Left, Right;
    public Transform panel;
    public Transform dot;
    /// <summary>
    /// Indexed by indexLocation, which can reach mapCount, so this array and dots need at least
    /// mapCount + 1 entries.
    /// </summary>
    public Vector3[] position;
    public Transform[] dots;

    private float timer;

    void Awake()
    {
        BraviLinetting.ReadPrefs();
        
        Left.onClick.AddListener(()=> 
        {
            SetIndexMap(-1);
        });

        Right.onClick.AddListener(()=> 
        {
            SetIndexMap(+1);
        });
    }

    void Start()
    {   
        this.indexLocation = BraviLinetting.Map;
        SetMap(indexLocation);
    }

    void Update()
    {   
        if(this.panel.transform.localPosition != position[this.indexLocation])
        {   
            // Each frame closes a scrollSpeed fraction of the remaining gap; with 0.2, a gap of
            // 100 shrinks to 80, then 64.
            this.panel.transform.localPosition = Vector3.Lerp(this.panel.transform.localPosition,position[this.indexLocation],scrollSpeed);
            this.dot.transform.position = Vector3.Lerp(this.dot.transform.position,this.dots[this.indexLocation].position,scrollSpeed);
        }

        bool left = this.indexLocation == 0 ? false: true;
        this.Left.gameObject.SetActive(left);

        bool right = this.indexLocation >= this.mapCount ? false: true;
        this.Right.gameObject.SetActive(right);
    }

    void SetIndexMap(int index)
    {
        // A step is taken only if it keeps the index within 0 to mapCount; with mapCount 3 and
        // index 3, a +1 is ignored.
        if(index<0 && this.indexLocation> 0 || index> 0 && this.indexLocation < this.mapCount)
        {
            this.indexLocation += index;
            BraviLinetting.SetMap(indexLocation);
        }
    }

    void SetMap(int index)
    {
        this.dot.transform.position = dots[indexLocation].position;
        this.panel.transform.localPosition = position[indexLocation];
    }
}
