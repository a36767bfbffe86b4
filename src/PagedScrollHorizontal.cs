using UnityEngine;
using UnityEngine.UI;
/// <summary>
///  This script defines the functionality in Upgrade Menu scene. 
/// </summary>
[RequireComponent (typeof (ScrollRect))]
public class PagedScrollHorizontal : MonoBehaviour {
    /// <summary>
    /// The number of total pages at scene start.
    /// </summary>
    public int initialPagesCount;
    /// <summary>
    /// The current number of pages.
    /// </summary>
    public int CurrentPagesCount{
        get;
        private set;
    }
    /// <summary>
    /// The index of page current being.
    /// </summary>
    public int CurrentShowPageIndex{
        get;
        private set;
    }
    /// <summary>
    /// The Rect of a page on ScrollView
    /// </summary>
    public RectTransform pageSizeRect;
    /// <summary>
    /// The Rect of ScrollView, including all added pages
    /// </summary>
    public RectTransform viewContentRect;
    // Whether the player moves to right on a drag, or moves to left.
    private bool currentDragDirectionRight;
    // Reference to the ScrollRect component.
    protected ScrollRect scrollRect;
    // The internally record of player finger's X position on last frame. Used for checking moving direction
    private float lastDragX;
    // Wthether the ScrollView should adjust its position
    private bool adjustPosition = true;
    // The X position ScrollView should lerp towards
    private float desScrollX;

    private void Awake()
    {
        scrollRect = GetComponent<ScrollRect>();
    }

	// Use this for initialization
	void Start () {
        // Taken from the inspector value, so pages added before Start would not be counted.
        CurrentPagesCount = initialPagesCount;
	}
	
	// Use LateUpdate to prevent conlicts with ScollRect's internal Lerping
	void LateUpdate () {
        // Easing is paused while a drag is in progress, so it does not fight the finger.
        if(adjustPosition)
        {
            AdjustPosition();
        }
	}
    /// <summary>
    /// Called by UI Button on upgrade menu to add a new page to scene.
    /// </summary>
    public GameObject AddPage(GameObject pagePref)
    {
        GameObject go = Instantiate(pagePref);

        RectTransform trans = go.GetComponent<RectTransform>();
        trans.SetParent(viewContentRect);

        // Each page takes the width of pageSizeRect. A height delta of 0 leaves the height to the
        // page's anchors.
        Vector2 size = pageSizeRect.rect.size;
        size.y = 0f;
        trans.sizeDelta = size;

        // Page n is centred at width/2 + width*n. For example, with width 800 the pages sit at x =
        // 400, 1200, 2000.
        trans.localPosition = new Vector3(0f, viewContentRect.rect.height/2 ) + new Vector3(pageSizeRect.rect.width / 2, 0f) +  new Vector3(pageSizeRect.rect.width, 0f) * CurrentPagesCount;
        
        CurrentPagesCount++;

        Rect rect = viewContentRect.rect;
        // Content width grows to width times page count, e.g. 3 pages of 800 give 2400.
        rect.width = pageSizeRect.rect.width * (CurrentPagesCount);
        rect.height = 0f;
		viewContentRect.sizeDelta = rect.size;
        return go;
    }

    /// <summary>
    /// Moves exactly one page in the last drag direction, however far the drag went, and clamps to
    /// 0 .. CurrentPagesCount-1.
    /// </summary>
    public void StopDrag()
    {
        Debug.Log("StartAdjustPosition");
        adjustPosition = true;
        if (currentDragDirectionRight)
        {
            CurrentShowPageIndex++;
            if (CurrentShowPageIndex >= CurrentPagesCount)
            {
                CurrentShowPageIndex = CurrentPagesCount - 1;
            }
        }
        else
        {
            CurrentShowPageIndex--;
            if (CurrentShowPageIndex<0)
            {
                CurrentShowPageIndex = 0;
            }
        }
        // Maps the page index to a normalized position. For example, 5 pages and index 2 give
        // 1/4*2 = 0.5. With one page this is 0, which avoids a divide by zero.
        desScrollX = CurrentPagesCount > 1 ? 1.0f / (CurrentPagesCount-1) * CurrentShowPageIndex : 0f;
    }

    public void OnDrag()
    {
        // Equal positions leave the previous direction unchanged.
        if (lastDragX > scrollRect.horizontalNormalizedPosition)
        {
            currentDragDirectionRight = false;
        }
        else if (lastDragX < scrollRect.horizontalNormalizedPosition)
        {
            currentDragDirectionRight = true;
        }
        lastDragX = scrollRect.horizontalNormalizedPosition;
    }

    public void StartDrag()
    {
        Debug.Log("StopAdjustPosition");
        adjustPosition = false;
        lastDragX = scrollRect.horizontalNormalizedPosition;
    }

    private void AdjustPosition()
    {
        // Covers 5*deltaTime of the remaining gap each frame, about 8% at 60 fps, so it approaches
        // the target without ever exactly reaching it.
        scrollRect.horizontalNormalizedPosition = Mathf.Lerp(scrollRect.horizontalNormalizedPosition, desScrollX, Time.deltaTime * 5f );
    }
}
