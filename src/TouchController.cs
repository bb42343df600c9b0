/*
 * Turns pointer events on a UI element into single taps, double taps and quick swipes, each
 * reported by log output. A pointer-up marks a click time, and a second pointer-up within 0.3 s is
 * a double tap. Update reports a single tap when 0.3 to 0.35 s have passed and the finger moved
 * less than a tenth of the screen width. Starting a drag cancels any pending click. A drag counts
 * as a swipe only if it covers more than a seventh of the screen width in under 0.7 s.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchController : MonoBehaviour, 
							   IDragHandler,
							   IEndDragHandler,
							   IBeginDragHandler,
							   IPointerDownHandler,
							   IPointerUpHandler
{			
	bool markPointerClick = false;
	private const float DOUBLE_TAP = 0.3f;
	private const float SINGLE_TAP = 0.35f;
	float timePointerClick = 0;	
	
	private float mTimeBeginDrag = 0;
	
	private const float TIME_DRAG = 0.7f;
	
	Vector2 posLastPointerDown = Vector2.zero;
	Vector2 posLastPointerUp = Vector2.zero;
	
	float mCanvasWidth = 1;
	float mCanvasHeight = 1;
	
	Vector2 mPointBeginDrag = Vector2.zero;
		
	void Start ()
	{
		GameObject goCanvas = GameObject.Find("Canvas").gameObject;
		if (goCanvas != null)
		{			
			// The canvas size is only cached and logged; the tap and swipe thresholds use
			// Screen.width instead.
			this.mCanvasWidth = goCanvas.GetComponent<RectTransform>().rect.width;
			this.mCanvasHeight = goCanvas.GetComponent<RectTransform>().rect.height;
			
			Debug.Log("---------- Canvas w,h :" + this.mCanvasWidth + " , " + this.mCanvasHeight);
			Debug.Log("---------- Screen w,h :" + Screen.width + " , " + Screen.height);
		}
		else
		{
			throw new System.Exception("--- NULL CANVAS ---");
		}
	}
	
	void Update ()
	{
		if (this.markPointerClick)
		{
			float t = Time.time;
			float d = t - this.timePointerClick;
			
			// A tap is confirmed as single only inside the 0.3 to 0.35 s window after release,
			// once the double-tap chance has passed.
			if (d < TouchController.SINGLE_TAP && d > TouchController.DOUBLE_TAP)
			{	
				// Calculate distance start and end
				float dis = Vector2.Distance(this.posLastPointerUp, this.posLastPointerDown);			
				// For example, on a 1080-pixel-wide screen the down and up points must be under
				// 108 pixels apart.
				if (dis < Screen.width / 10f)
				{		
				 	OnSingleTap();	
				}
				else
				{
					Debug.Log("--------- Drag too far for make a click");
				}
				
				ClearPointerClick();
			}
			
		}
	
	}
	
	public void OnPointerDown(PointerEventData eventData)
	{		
		this.posLastPointerDown = eventData.position;		
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		this.posLastPointerUp = eventData.position;
		
		Debug.Log("------ Pointer up :" + eventData.pointerId + 
			" position : " + this.posLastPointerUp.x + " , " + this.posLastPointerUp.y
			);
		
		// The first release starts the timer. A second release within 0.3 s fires the double tap
		// and clears the mark; a later second release does not restart the timer.
		if (!this.markPointerClick)
		{			
			this.markPointerClick = true;
			this.timePointerClick = Time.time;
		}
		else
		{			
			float t = Time.time;
			float d = t - this.timePointerClick;
			
			Debug.Log("------ offset time: " + d);
			
			if (d < TouchController.DOUBLE_TAP)
			{									
				OnDoubleTap();
				ClearPointerClick();				
			}
		}	
	}
	
	private void ClearPointerClick()
	{
		this.markPointerClick = false;	
	}
	
	public void OnBeginDrag(PointerEventData eventData)
	{
		// A drag never also counts as a tap, so any pending click is dropped.
		if (this.markPointerClick)
		{
			this.ClearPointerClick();
		}	
		
		this.mTimeBeginDrag = Time.time;
		this.mPointBeginDrag = eventData.position;			
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		Vector2 posEndDrag = eventData.position;	
		float d = Vector2.Distance(posEndDrag, this.mPointBeginDrag);	
		float timeOffset = Time.time - this.mTimeBeginDrag;
		
		// For example, on a 1080-pixel-wide screen a swipe must exceed about 154 pixels within 0.7
		// s; slower or shorter drags are ignored.
		float dragLimitDist = Screen.width / 7f;
		if (d > dragLimitDist && timeOffset < TouchController.TIME_DRAG)
		{
			OnDrag(this.mPointBeginDrag, posEndDrag);		
		}
	}

	/// <summary>
	/// Kept empty. Unity picks the drag target through IDragHandler, so removing this would stop
	/// the begin and end drag calls.
	/// </summary>
	public void OnDrag(PointerEventData eventData)
	{
		
	}

	public void OnSingleTap()
	{
		Debug.Log("===================================");
		Debug.Log("----- Single tap");
	}
	
	public void OnDoubleTap()
	{
		Debug.Log("===================================");
		Debug.Log("----- Double tap");
	}
	
	/// <summary>
	/// Overload taking the swipe's start and end screen points; it only logs.
	/// </summary>
	public void OnDrag(Vector2 from, Vector2 to)
	{
		Debug.Log("===================================");
		Debug.Log("----- Drag from:  - to:");	
	}
}
