/*
 * Drives a fill-bar power gauge on the UI canvas. BeginPower starts charging and RaiseGaugeByTime
 * fills the bar toward full. Update ends the charge 1.2 s after it began, then after a 0.5 s
 * cool-down it empties the bar and allows charging again. FirmPower and OffPower also end charging
 * and start the cool-down, and BeginPower is ignored while cooling down. The gauge value is the
 * Image fillAmount of the foreground object.
 */
using UnityEngine;
using UnityEngine.UI;

public class GaugeSwipe : MonoBehaviour
{
	public GameObject goMaster = null;
	public GameObject goGaugeForeground = null;
	private float mCanvasWidth = 0;
	private float mCanvasHeight = 0;
	public bool mOnPower = false;
	public bool mOnCoolDown = false;
	private float TIME_COOL_DOWN = 0.5f;
	private float mCountCoolDown= 0;
	private float TIME_DRAG_GAUGE_ALLOW = 1.2f;	// max second for drag gauge
	private float mTimeBeginPower = 0;
	private float mGaugeFillSpeed = 1.2f;	// = Unit / second
	
	// Use this for initialization
	void Start ()
	{
		// The canvas size is cached for GetScreenPosition; if no object is named Canvas, the
		// GetComponent call throws.
		GameObject goCanvas = GameObject.Find("Canvas");
		Canvas canvas = goCanvas.GetComponent<Canvas>();
		mCanvasWidth = canvas.GetComponent<RectTransform>().rect.width;
		mCanvasHeight = canvas.GetComponent<RectTransform>().rect.height;	
		
		ResetGauge();
	}
	
	/// <summary>
	/// Maps a world transform to canvas coordinates centred on the canvas middle. For example,
	/// screen point (960, 540) on a 1920x1080 screen with an 800x600 canvas gives (0, 0).
	/// </summary>
	Vector3 GetScreenPosition(Transform transform, Camera cam)
	{
		float wInCanvas = mCanvasWidth;
		float hInCanvas = mCanvasHeight;
		
		Vector3 position = Camera.main.WorldToScreenPoint (transform.position);
		float percentX = (position.x) / (Screen.width);
		float percentY = (position.y) / (Screen.height);
	
		return new Vector3 (wInCanvas * percentX - wInCanvas / 2f, hInCanvas * percentY - hInCanvas / 2f);		
	}
	
	public void ResetGauge()
	{
		this.mOnPower = false;
		this.mOnCoolDown = false;
		// force skips the mOnPower check, so the bar empties even when it is not charging.
		this.SetGaugeValue(0, true);
	}
	
	public float GetGaugeValue()
	{	
		Image imgGauge = this.goGaugeForeground.GetComponent<Image>();
		return imgGauge.fillAmount;	
	}
	
	public void BeginPower()
	{				
		if (this.mOnCoolDown)
		{
			Debug.Log("----- Gauge on coool down");
			return;
		}
		
		this.mOnPower = true;					
		mTimeBeginPower = Time.time;
	}
	
	public void FirmPower()
	{
		this.mOnPower = false;
		this.mOnCoolDown = true;	
	}
	
	public void SetGaugeValue(float value, bool force = false)
	{		
		// Outside a charge, unforced values are ignored. Forced or charging values are clamped to
		// 0..1, so 1.3 becomes 1.
		if (this.mOnPower || force)
		{
			if (value < 0)
				value = 0;
			if (value > 1)
				value = 1;
		
			Image imgGauge = this.goGaugeForeground.GetComponent<Image>();					
			imgGauge.fillAmount = value;			
		}
	}
	
	public void RaiseGaugeByTime(float deltaTime)
	{
		if (this.mOnPower)
		{
			// At 1.2 per second, a 0.5 s step adds 0.6. An empty bar reaches full after about 0.83
			// s, before the 1.2 s charge limit.
			float fillStep = this.mGaugeFillSpeed * deltaTime;
			Image imgGauge = this.goGaugeForeground.GetComponent<Image>();
			float newFill = imgGauge.fillAmount + fillStep;
			if (newFill > 1)
			{
				newFill = 1;
			}
			
			imgGauge.fillAmount = newFill;	
			
		}
		
	}
	
	public void OffPower()
	{
		this.mOnCoolDown = true;
		this.mCountCoolDown = 0;
		this.mOnPower = false;
	
	}
	
	// Update is called once per frame
	void Update ()
	{		
		if (this.mOnPower)
		{
			float playTime = Time.time;
			// The limit uses Time.time, so the charge ends 1.2 s after BeginPower however many
			// frames pass.
			if (playTime - this.mTimeBeginPower > this.TIME_DRAG_GAUGE_ALLOW)
			{
				OffPower();	
			}
		}
		
		
		if (this.mOnCoolDown)
		{
			this.mCountCoolDown += Time.deltaTime;
			if (this.mCountCoolDown > this.TIME_COOL_DOWN)
			{
				this.mCountCoolDown = 0;
				this.mOnCoolDown = false;
				// ResetGauge clears both flags and forces the fill back to 0.
				this.ResetGauge();
			}
		}		
	}
}
