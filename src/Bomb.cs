/*
 * A board piece that counts down and then asks GameManager to blow up its cell. InitTimer sets the
 * starting count, and each later TimerTick call lowers it and updates the label. At 1 the bomb
 * shakes through tweens on the bombRotation child and the tic-tac sound starts. At 0 it calls
 * BombExplodeHere with its own coordinates. The bomb cannot be dragged or combined. It is taken
 * off the grid once gravity brings it to the last row. Explode slides it down and then deactivates
 * it.
 */
using UnityEngine;

public class Bomb : Gemme {

	public UILabel timerLabel;

	//Timer
	private int timer;
	/// <summary>
	/// Init sets this to false so that the first TimerTick call after Init is used up without
	/// counting. SpanwBombOnTop leaves this flag and timer as they are.
	/// </summary>
	private bool alreadyTicked;

	public GameObject bombRotation;

	public Bomb () {

	}

	public int GetTimer () {
		return timer;
	}

	public GlobalEnums.CaseType getCaseType () {
		return(mType);
	}

	void Awake(){
		ts = GetComponent<TweenScale>();
		tp = GetComponent<TweenPosition>();
	}

	public void Init(GlobalEnums.CaseType type, GlobalEnums.GemColors color,int i, int j, int w, int h, Vector3 pos,int depth)
	{
		mI = i;
		mJ = j;
		GetComponent<UISprite>().width = w;
		GetComponent<UISprite>().height = h;
		transform.localPosition = mPosition = pos;
		transform.localScale = Vector3.one;
		setDepth(depth);
		GetComponent<UIWidget>().ResizeCollider();
		GetComponent<UISprite>().spriteName = ("Bomb");
		mType = type;
		// The color argument is ignored, and a bomb placed by Init is always Orange.
		mColor = GlobalEnums.GemColors.Orange;
		exploded = false;
	
		alreadyTicked = false;
	}

	public void InitTimer(int _timer) {
		timer = _timer;

		// The starting count is never below 4, so InitTimer(2) shows 4. Because the first tick is
		// skipped, a count of 4 reaches 0 on the fifth TimerTick call.
		if (timer < 4) {
			timer = 4;
		}
		timerLabel.text = string.Empty + timer;
	}

	public void TimerTick () {

		if (!alreadyTicked) {
			alreadyTicked = true;
			return;
		}

		// Trace from 2: one call drops it to 1 and the shake starts. The next call drops it to 0,
		// calls BombExplodeHere and then falls into the else branch, which restores the plain
		// sprite. The test is strict equality, so a later call past 0 does not fire the explosion
		// again.
		timer --;

		if (timer == 0) {
			GameManager.Instance.BombExplodeHere (mI, mJ);
		}

		// The static sprite is hidden while the child swings between -10 and 10 degrees on z and
		// scales between 1 and 1.1, both ping-ponging every 0.1 s. ResetToBeginning restarts each
		// tween from its start before it is enabled.
		if (timer == 1) {
			SoundBank.Instance.PlayTicTac();

			bombRotation.gameObject.SetActive(true);

			GetComponent<UISprite>().enabled = false;

			TweenRotation rot = bombRotation.GetComponent<TweenRotation>();
			rot.from = new Vector3 (0, 0, -10);
			rot.to = new Vector3 (0, 0, 10);
			rot.duration = 0.1f;
			rot.style = UITweener.Style.PingPong;
			rot.ResetToBeginning();
			rot.enabled = true;

			TweenScale ts = bombRotation.GetComponent<TweenScale>();
			ts.from = Vector3.one;
			ts.to = new Vector3 (1.1f, 1.1f, 1);
			ts.duration = 0.1f;
			ts.style = UITweener.Style.PingPong;
			ts.ResetToBeginning();
			ts.enabled = true;
		} else {
			GetComponent<UISprite>().enabled = true;
			bombRotation.gameObject.SetActive(false);

			TweenRotation rot = bombRotation.GetComponent<TweenRotation>();
			rot.enabled = false;
			TweenScale ts = bombRotation.GetComponent<TweenScale>();
			ts.enabled = false;
			bombRotation.transform.localRotation = Quaternion.identity;
		}

		timerLabel.text = string.Empty + timer;
	}
		
	/// <summary>
	/// diff may be negative. There is no clamp and no zero check here, so only TimerTick can
	/// trigger the explosion.
	/// </summary>
	public void AddTimer(int diff){
		timer += diff;
		timerLabel.text = string.Empty + timer;


		if (GameManager.Instance.grid.shouldStopPlayingTicTac ()) {
			SoundBank.Instance.StopTicTac();
		}
	}
		
	override	public void OnDrag(Vector2 delta)
	{

	}
	
	override	public void OnPress(bool isDown)
	{
		if (isDown)
		{
			SoundBank.Instance.PlayItemSelected();
		}
	}
	
	override	public  bool CanBeDragged()
	{
		return false;
	}

	override public bool CanGravitate () {
		return true;
	}

	override public bool GemCanFallBehind () {
		return false;
	}

	override public bool CanCombo () {
		return false;
	}

	override protected void setDepth (int depth) {
		GetComponent<UIWidget>().depth = depth;
		// The label sits one depth above the bomb sprite so the number draws on top of it.
		timerLabel.GetComponent<UIWidget>().depth = depth + 1;
	}

	override public bool ApplyGravity(float cellSize, int boardH)
	{
		
		// The grid is fetched lazily because this can run before Start has set it.
		if (grid == null) {
			grid = transform.parent.GetComponent<Grid>();
		}

		// When mI + 1 reaches grid.h, the bomb is removed through the grid instead of falling
		// further, and true is returned without calling the base gravity step.
		if (mI + 1 >= grid.h){
			
			grid.RemoveBomb (mI, mJ);
			return true;
		}
		
		return base.ApplyGravity (cellSize, boardH);
	}

	// Explosion de la bombe
	override public void Explode() {
		
		// tp comes from Awake. It is rewound and aimed 300 local units below the current position
		// over 0.2 s, and HideBomb runs when it finishes.
		tp.ResetToBeginning();
		tp.from = transform.localPosition;
		tp.to = new Vector3 (transform.localPosition.x, transform.localPosition.y-300, transform.localPosition.z);
		tp.duration = 0.2f;
		EventDelegate.Add (tp.onFinished, HideBomb);
		tp.PlayForward();


	}

	public void HideBomb () {
		// The handler removes itself, so it does not stay attached to tp for later plays.
		EventDelegate.Remove (tp.onFinished, HideBomb);
		gameObject.SetActive (false);
	}

	void Start () {
		grid = transform.parent.GetComponent<Grid>();
	}

	void Update () {
		
	}

	/// <summary>
	/// Reuses this object as a new falling bomb. It starts at pos and moves toward destination,
	/// which is stored as mPosition.
	/// </summary>
	public void SpanwBombOnTop (int i, int j, Vector3 pos, Vector3 destination) {

		if (grid == null) {
			grid = transform.parent.GetComponent<Grid>();
		}

		// Clears the shared selection if it still points at this object, so a stale selection does
		// not follow the recycled bomb.
		if (Gemme.current == this) {
			Gemme.current = null;
		}

		mI = i;
		mJ = j;

		mFalling = true;

		//position spawn sous la board
		transform.localPosition = pos;

		//destination
		mPosition = destination;

		//Init
		GlobalEnums.GemColors col =(GlobalEnums.GemColors) UnityEngine.Random.Range(0,System.Enum.GetValues(typeof(GlobalEnums.GemColors)).Length);
		mColor = col;
		GetComponent<UISprite>().spriteName = ("Bomb");
		mType = GlobalEnums.CaseType.Bomb;

		startTime = 0;
		transform.localRotation = Quaternion.identity;

		this.gameObject.SetActive (true);
		// Scale is reset after the move starts, so a shrunken leftover from an earlier explosion
		// does not persist.
		moveToPosition(0.2f, true);

		transform.localScale = Vector3.one;
	}
}
