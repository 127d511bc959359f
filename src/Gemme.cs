/*
 * Controls one cell on a match board, usually a colored gem but also other case types, covering
 * its sprite setup, press-and-drag swapping, falling under gravity, enhancement effects and
 * explosions. Init or SpanwMeOnTop fills in the grid coordinates, color and sprite. OnPress makes
 * the gem the static current one, Update runs the hold timer for it, and OnDrag moves it and calls
 * swap once it nears a neighbor. ApplyGravity moves the gem down the shared grid.board array and
 * starts a position tween whose finish callback, EndGravity, ends the fall. The code keeps
 * grid.board[mI, mJ] pointing at this gem, and at most one gem is held through current at a time.
 */
using UnityEngine;
using System.Collections;
using System;

public class Gemme : MonoBehaviour {

	/// <summary>
	/// Seconds a gem may be held before it is released by force; Update adds the GameManager bonus,
	/// so a bonus of 2 gives a 7 second limit.
	/// </summary>
	public static int tpsHoldGem = 5;
	
	/// <summary>
	/// The gem the player is holding. OnPress sets it only while it is null, and it is cleared on
	/// release or when that gem is respawned.
	/// </summary>
	public static Gemme current;

	public UISprite enhanceSprite;
	public GemmeEffect verticalEffect;
	public GemmeEffect horizontalEffect;
	public GemmeEffect SquareEffect;
	/// <summary>
	/// Fetched in both Start and Init, because Init can run before Start has set it.
	/// </summary>
	protected Grid grid;

	
	/// <summary>
	/// Row index into grid.board; it grows downward, since gravity moves a gem to mI + 1.
	/// </summary>
	public int mI;
	public int mJ;
	/// <summary>
	/// Target local position that tweens move toward; swap exchanges it between the two gems and
	/// ApplyGravity recomputes it.
	/// </summary>
	public Vector3 mPosition;
	protected GlobalEnums.CaseType mType;
	protected GlobalEnums.GemColors mColor;
	protected GlobalEnums.EnhancedType mEnhancedType;
	/// <summary>
	/// Holds the line, square or cross enhancement that SetEnhanced replaced, so ExplodeOldEffect
	/// can still show its visual.
	/// </summary>
	public GlobalEnums.EnhancedType OldEnhance = GlobalEnums.EnhancedType.None;
	protected float mEnhancedTime;
	protected bool mFalling;
	/// <summary>
	/// Row where the current fall began, or -1 when not falling; EndGravity uses it to measure the
	/// fall for the landing sound.
	/// </summary>
	private int mIbeforeGravity = -1;

	protected bool exploded;

	protected UISprite mainSprite;
	protected TweenScale ts;
	protected TweenPosition tp;
	protected TweenRotation tr;

	/// <summary>
	/// True only while DoTheAutoMove is calling swap; it relaxes this gem's drag check and makes it
	/// tween itself.
	/// </summary>
	private bool forceSwap;

	/// <summary>
	/// Time.time when the hold began; zero means the hold timer has not started.
	/// </summary>
	protected float startTime;

	//PARTICLE SYSTEM 
	public GameObject ExplosionPrefab;
	public GameObject SquareExplosion;
	public GameObject RainbowFlame;
	public GameObject RainbowExplo;
	
	//pouvoir particules : 
	public GameObject blue;
	public GameObject cyan;
	public GameObject green;
	public GameObject orange;
	public GameObject pink;
	public GameObject exploColorPrefab;

	/// <summary>
	/// Kept by ExplodeColor so the delayed coroutine can hand this gem back to the spell.
	/// </summary>
	private SupprCouleur spell;

	public GlobalEnums.CaseType getCaseType(){ return mType; }
	public GlobalEnums.GemColors GetColor() { return mColor; }
	
	public GlobalEnums.EnhancedType GetEnhancedType() { return mEnhancedType; }
	
	public float GetEnhancedTime() { return mEnhancedTime; }
	
	public bool IsFalling() { return mFalling; }
	
	public bool AlreadyExploded() { return exploded; }
	
	/// <summary>
	/// Caches the components here so Init, which reads them, works even before Start runs.
	/// </summary>
	void Awake()
	{
		mainSprite = GetComponent<UISprite>();
		ts = GetComponent<TweenScale>();
		tp = GetComponent<TweenPosition>();
		tr = GetComponent<TweenRotation>();
	}

	void Start(){
		grid = transform.parent.GetComponent<Grid>();
	}

	/// <summary>
	/// Resets a pooled gem for a new cell: coordinates, size, depth, type, color, enhancement,
	/// exploded flag and hold rotation.
	/// </summary>
	public virtual void Init(GlobalEnums.CaseType type, GlobalEnums.GemColors color, int i, int j, int w, int h, Vector3 pos, int depth)
	{
		grid = transform.parent.GetComponent<Grid>();
		
		mI = i;
		mJ = j;
		
		// The sprite fills 85% of the cell, so a 100 pixel cell gives an 85 pixel gem, which
		// leaves a visible gap between gems.
		mainSprite.width = (int)(w * 0.85f);
		mainSprite.height = (int)(h * 0.85f);
		
		transform.localPosition = mPosition = pos;
		transform.localScale = Vector3.one;
		
		setDepth(depth);
		mainSprite.ResizeCollider();
		
		mType = type;
		mColor = color;
		mainSprite.spriteName = GetGemSpriteName();

		enhanceSprite.gameObject.SetActive(false);
		mEnhancedType = GlobalEnums.EnhancedType.None;

		exploded = false;	

		startTime = 0;
		tr.enabled = false;
		transform.localRotation = Quaternion.identity;
		
		transform.localScale = Vector3.one;
	}

	public void SetLock(){
		Debug.Log("SETLOCK");
		mEnhancedType = GlobalEnums.EnhancedType.Locked;
		enhanceSprite.spriteName = "Lock";
		enhanceSprite.gameObject.SetActive(true);
	}
	public void RemoveLock(){
		mEnhancedType = GlobalEnums.EnhancedType.None;
		enhanceSprite.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Reuses this object as a fresh random gem. It is placed at pos, usually above the board, and
	/// tweened to destination with the gravity callback, so EndGravity clears mFalling when it
	/// lands.
	/// </summary>
	public void SpanwMeOnTop(GlobalEnums.CaseType type, int i, int j, Vector3 pos, Vector3 destination)
	{	
		// A respawned gem must not stay held, or Update would keep running its hold timer.
		if(Gemme.current == this)
			Gemme.current = null;
		
		mI = i;
		mJ = j;
		mFalling = true;
		transform.localPosition = pos;
		mPosition = destination;
		
		System.Array values = System.Enum.GetValues(typeof(GlobalEnums.GemColors));
		// The int overload of Random.Range excludes its maximum, so the index runs from 0 to
		// Length - 1 before the cast to a color.
		GlobalEnums.GemColors value = (GlobalEnums.GemColors) UnityEngine.Random.Range(0, values.Length);
		
		mColor = value;
		mainSprite.spriteName = GetGemSpriteName();
		
		mType = type;
		
		StopEffects();
		
		enhanceSprite.gameObject.SetActive(false);
		mEnhancedType = GlobalEnums.EnhancedType.None;
		
		exploded = false;

		// When the grid allows it, Range(0,100) gives 0 to 99 and "<= 3" accepts four of those
		// values, so about 4% of spawns are locked, and only from level 8 on. popedlock is set
		// whether or not a lock was placed.
		if(grid.CanPopLock()){
			int randomInt = UnityEngine.Random.Range(0,100);
			
			if(randomInt <= 3 && Values.LevelSelected >= 8){
				SetLock();
			}
			grid.popedlock = true;
		}

		startTime = 0;
		tr.enabled = false;
		transform.localRotation = Quaternion.identity;
		
		gameObject.SetActive(true);
		moveToPosition(0.2f, true);
		transform.localScale = Vector3.one;
		// Clears any burning color or wobble left on the reused object.
		StopPoudreExploTween();
	}

	public void StopEffects(){
		verticalEffect.Stop();
		horizontalEffect.Stop();
		this.SquareEffect.Stop();
	}
	
	/// <summary>
	/// Switches the gem to a new enhancement and starts its effect. A line, square or cross
	/// enhancement that is already active is saved in OldEnhance and its effects are stopped first.
	/// Cross plays both the horizontal and vertical effects. The movement, chameleon and prison
	/// types start no effect here, and None hides the overlay sprite.
	/// </summary>
	public void SetEnhanced(GlobalEnums.EnhancedType type, float updateid = 0)
	{
		if(mEnhancedType == GlobalEnums.EnhancedType.Horizontal || 
		   mEnhancedType == GlobalEnums.EnhancedType.Vertical || 
		   mEnhancedType == GlobalEnums.EnhancedType.Square ||
		   mEnhancedType == GlobalEnums.EnhancedType.Cross){
			OldEnhance = mEnhancedType;
			verticalEffect.Stop();
			horizontalEffect.Stop();
			this.SquareEffect.Stop();
		}
	
		mEnhancedType = type;
		mEnhancedTime = updateid;
		switch(mEnhancedType)
		{
		case GlobalEnums.EnhancedType.Horizontal:
			horizontalEffect.Init();
			horizontalEffect.Play();
			break;
		case GlobalEnums.EnhancedType.Vertical:
			verticalEffect.Init();
			verticalEffect.Play();
			break;
		case GlobalEnums.EnhancedType.Square:
			SquareEffect.Init();
			SquareEffect.Play();
			break;
		case GlobalEnums.EnhancedType.Cross:
			horizontalEffect.Init();
			horizontalEffect.Play();
			verticalEffect.Init();
			verticalEffect.Play();
			break;
		case GlobalEnums.EnhancedType.Chameleon:
			break;
		case GlobalEnums.EnhancedType.MoveDown:
			break;
		case GlobalEnums.EnhancedType.MoveTop:
			break;
		case GlobalEnums.EnhancedType.MoveRight:
			break;
		case GlobalEnums.EnhancedType.MoveLeft:
			break;
		case GlobalEnums.EnhancedType.Prison:
			break;
		case GlobalEnums.EnhancedType.None:
			enhanceSprite.gameObject.SetActive(false);
			break;
		}
	}
	
	//convert enum values to sprites : 
	public string GetGemSpriteName(){
		// A color with no case here leaves the name empty.
		string enumName = "";
		switch(mColor){
			case GlobalEnums.GemColors.Blue :
				enumName = "gemBlue";
				break;
			case GlobalEnums.GemColors.Cyan :
				enumName = "gemCyan";
				break;
			case GlobalEnums.GemColors.Green :
				enumName = "gemGreen";
				break;
			case GlobalEnums.GemColors.Orange :
				enumName = "gemOrange";
				break;
			case GlobalEnums.GemColors.Pink :
				enumName = "gemPink";
				break;
		}

		return enumName;

	}
	/// <summary>
	/// Draws again until the color differs from the one it had, so a call always changes the color,
	/// then refreshes the sprite.
	/// </summary>
	public void DoTheChameleon()
	{
		GlobalEnums.GemColors currentColor = mColor;
		while(mColor == currentColor){
		System.Array values = System.Enum.GetValues(typeof(GlobalEnums.GemColors));
		GlobalEnums.GemColors value = (GlobalEnums.GemColors) UnityEngine.Random.Range(0, values.Length);
		mColor = value;
		}
		mainSprite.spriteName = GetGemSpriteName();
	}

	public void SetColor(int color){
		// The int is cast straight to the enum without a range check.
		mColor = (GlobalEnums.GemColors) color;
		mainSprite.spriteName = GetGemSpriteName();
	}
	
	public bool IsAutoMove() { return mEnhancedType == GlobalEnums.EnhancedType.MoveTop || mEnhancedType == GlobalEnums.EnhancedType.MoveRight || 
			mEnhancedType == GlobalEnums.EnhancedType.MoveLeft|| mEnhancedType == GlobalEnums.EnhancedType.MoveDown; }
	
	/// <summary>
	/// Pushes this gem one cell in the direction of its move enhancement by swapping with the
	/// neighbor there. Row 0 is the top, so MoveDown uses mI + 1 and MoveTop uses mI - 1.
	/// </summary>
	public void DoTheAutoMove()
	{
		int neighborI = 0;
		int neighborJ = 0;
		switch(mEnhancedType)
		{
		case GlobalEnums.EnhancedType.MoveDown:
			neighborI = mI + 1;
			neighborJ = mJ;
			break;
		case GlobalEnums.EnhancedType.MoveTop:
			neighborI = mI - 1;
			neighborJ = mJ;
			break;
		case GlobalEnums.EnhancedType.MoveRight:
			neighborI = mI;
			neighborJ = mJ + 1;
			break;
		case GlobalEnums.EnhancedType.MoveLeft:
			neighborI = mI;
			neighborJ = mJ - 1;
			break;
		}
		
		// The neighbor must be inside the grid.h by grid.w board and occupied; otherwise nothing
		// happens.
		if(neighborI >= 0 && neighborI < grid.h && neighborJ >= 0 && neighborJ < grid.w && grid.board[neighborI, neighborJ] != null)
		{
			// Set only around this call; swap also clears it after a forced swap.
			forceSwap = true;
			swap(grid.board[neighborI, neighborJ]);
			forceSwap = false;
		}
	}

	/// <summary>
	/// Runs the hold timer, but only for the gem that is held.
	/// </summary>
	void Update()
	{
		if(Gemme.current == this)
		{
			// On the first held frame it records the start time and starts the rotation tween at a
			// 1 second period.
			if(startTime == 0){
				startTime = Time.time;
				tr.duration = 1f;
				tr.enabled = true;
			}

			if(TutoManager.Instance.shouldBlockGemTimelimit(Values.LevelSelected)){
				//La gemme ne disparait jamais, rien ne se passe
			}else{
				// le perso est bien la case courrante
				tr.duration = tr.duration - (Time.deltaTime/(tpsHoldGem + GameManager.Instance.GetBonusGemTime())); 
				// Starts the grid shake once 2.5 seconds or less remain, unless it is already
				// shaking.
				if(!grid.isShaking && ((tpsHoldGem + GameManager.Instance.GetBonusGemTime()) - Time.time + startTime) <= 2.5){
					
					grid.shake(2.5f);
				}
				if(Time.time - startTime >= tpsHoldGem + GameManager.Instance.GetBonusGemTime()){
					// Once time runs out, the gem is released just as if the finger had lifted.
					StopGemMove();
				}
			}

		}
	}
	
	public virtual void OnHover(bool isOver)
	{
		
		// In power selection mode, hovering a gem selects it instead of starting a drag.
		if(GameManager.Instance.ShouldProcessHoverGem())
		{
			GameManager.Instance.gemHasBeenSelected(this);	
		}
	}
	
	/// <summary>
	/// Drags the held gem and swaps it with a neighbor once it moves far enough toward one. In
	/// selection mode it instead selects the Gemme-type cell under the last touch point.
	/// </summary>
	public virtual void OnDrag(Vector2 delta)
	{
		
		if(GameManager.Instance.ShouldProcessHoverGem())
		{
			Vector3 v3 = (Vector3)UICamera.lastTouchPosition;
			
			Gemme g = grid.GetGemWithPosition(v3);
			if(g != null)
			{
				if(g.getCaseType() == GlobalEnums.CaseType.Gemme)
				{
					GameManager.Instance.gemHasBeenSelected(g);
				}
			}
			return;
		}
		
		if(Gemme.current != this || !CanBeDragged())
			return;
		
		
		// No drag while cells are empty or gems are still falling, so swaps only happen on a full,
		// settled board.
		if(!GameManager.Instance.grid.isFullOfGem() || !GameManager.Instance.grid.isGravityDone())
			return;
		
		// Moves the gem in screen space: it converts to screen coordinates, adds the pixel delta
		// and converts back to world space.
		Vector2 screenPos = (Vector2)Camera.main.WorldToScreenPoint(transform.position);
		screenPos = new Vector2(screenPos.x + delta.x, screenPos.y + delta.y);
		transform.position = Camera.main.ScreenToWorldPoint((Vector3)screenPos);
		
		// The swap threshold is a little under half a cell; with a cellSize of 110 it is 50.
		float minSwapDist = grid.cellSize / 2.2f;
		
		// Neighbors are checked left, right, up and down, and only the first one within range is
		// swapped. After a swap, mI and mJ refer to the new cell, so the next drag compares
		// against the new neighbors.
		if(mJ > 0 && grid.board[mI, mJ-1] != null)
		{
			if(grid.board[mI, mJ-1].mPosition.x > transform.localPosition.x - minSwapDist)
			{
				// The tutorial can block a direction; the method then returns without trying the
				// other directions.
				if(TutoManager.Instance.LevelHasTuto(Values.LevelSelected) && !TutoManager.Instance.canDragWithThis(Values.LevelSelected,mI,mJ,mI,mJ-1))
					return;

				swap(grid.board[mI, mJ-1]);
				return;
			}
		}
		if(mJ < grid.w - 1 && grid.board[mI, mJ+1] != null)
		{
			if(grid.board[mI, mJ+1].mPosition.x < transform.localPosition.x + minSwapDist)
			{
				if(TutoManager.Instance.LevelHasTuto(Values.LevelSelected) && !TutoManager.Instance.canDragWithThis(Values.LevelSelected,mI,mJ,mI,mJ+1))
					return;

				swap(grid.board[mI, mJ+1]);
				return;
			}
		}
		if(mI > 0 && grid.board[mI-1, mJ] != null)
		{
			// Rows above have a larger y, because y is computed from boardH - mI, so moving up
			// compares against "+ minSwapDist".
			if(grid.board[mI-1, mJ].mPosition.y < transform.localPosition.y + minSwapDist)
			{
				if(TutoManager.Instance.LevelHasTuto(Values.LevelSelected) && !TutoManager.Instance.canDragWithThis(Values.LevelSelected,mI,mJ,mI-1,mJ))
					return;

				swap(grid.board[mI-1, mJ]);
				return;
			}
		}
		// The Unity object is tested as a bool here, which is false for null or destroyed objects.
		if(mI < grid.h-1 && grid.board[mI+1, mJ])
		{
			if(grid.board[mI+1, mJ].mPosition.y > transform.localPosition.y - minSwapDist)
			{
				if(TutoManager.Instance.LevelHasTuto(Values.LevelSelected) && !TutoManager.Instance.canDragWithThis(Values.LevelSelected,mI,mJ,mI+1,mJ))
					return;

				swap(grid.board[mI+1, mJ]);


			}
		}
	}

	/// <summary>
	/// Exchanges this gem with g in the board and in target positions. The lock and wall sounds
	/// play even when the swap is then refused.
	/// </summary>
	protected void swap(Gemme g)
	{

		if(g.GetEnhancedType() == GlobalEnums.EnhancedType.Locked){
			SoundBank.Instance.PlayLockSelected();
		}
		if(g.getCaseType()== GlobalEnums.CaseType.Mur)
		{
			SoundBank.Instance.PlayMurSelected();

		}

		
		if(forceSwap)
		{
			if(!g.CanBeDragged() && !g.IsAutoMove())
				return;
		}
		else
		{
			if(!CanBeDragged() || !g.CanBeDragged())
				return;
		}
		
		// Taken together with the checks above, g must always pass CanBeDragged, and only a forced
		// swap skips this gem's own check.
		if((!CanBeDragged() && !forceSwap) || !g.CanBeDragged())
			return;
		
		SoundBank.Instance.PlayMoveWind();
		if(g.getCaseType() == GlobalEnums.CaseType.Gemme )
		{
			SoundBank.Instance.PlayMoveGem();
			
		}else if(g.getCaseType() == GlobalEnums.CaseType.Princess || g.getCaseType() == GlobalEnums.CaseType.Chest || g.getCaseType() == GlobalEnums.CaseType.Key)
		{
			SoundBank.Instance.PlayMoveitem();
		}
		
		// Grid indices are swapped first and then both board cells are rewritten, so each gem's
		// board cell points back at it.
		int tempI = mI;
		mI = g.mI;
		g.mI = tempI;
		int tempJ = mJ;
		mJ = g.mJ;
		g.mJ = tempJ;
		grid.board[mI, mJ] = this;
		grid.board[g.mI, g.mJ] = g;
		
		
		
		Vector3 tempPos = mPosition;
		mPosition = g.mPosition;
		g.mPosition = tempPos;
		
		GameManager.Instance.gemreallymoved = true;

		// Only g tweens in a normal swap, because this gem stays under the finger and tweens to
		// its new mPosition on release; a forced swap moves both.
		g.moveToPosition(0.2f);
		if(forceSwap)
		{
			moveToPosition(0.2f);
			forceSwap = false;
		}
	}
	
	/// <summary>
	/// On press, the gem becomes the held one if nothing else is held and the board is settled. On
	/// release, the held gem returns to its target and ends the move.
	/// </summary>
	public virtual void OnPress(bool isDown)
	{
		if(isDown)
		{
			if(TutoManager.Instance.LevelHasTuto(Values.LevelSelected) && !TutoManager.Instance.canSelectThisGem(Values.LevelSelected,mI,mJ))
				return;

			if(GameManager.Instance.selectionMode){
					GameManager.Instance.gemHasBeenSelected(this);
			}else{

				if(GetEnhancedType() == GlobalEnums.EnhancedType.Locked){
					SoundBank.Instance.PlayLockSelected();
				}else{
					SoundBank.Instance.PlayGemSelected();
				}

				// The selection sound plays even for a gem that cannot be picked up.
				if(!CanBeDragged())
					return;	

				if(Gemme.current != null)
					return;

				if(!grid.isFullOfGem() || !grid.isGravityDone())
					return;

				// Reset here and set to true by swap, so the flag reports whether this hold
				// produced a swap.
				GameManager.Instance.gemreallymoved = false;
					
					Gemme.current = this;
					
					// Raising the depth by 2 draws the held gem above its neighbors; the release
					// undoes it with -2.
					changeDepth(2);
					
					playTweenScale(transform.localScale, transform.localScale + new Vector3(0.15f, 0.15f, 0), 0.2f);
			}
		}
		else
		{

			if(GameManager.Instance.selectionMode)	
			{
				
				// In selection mode, releasing finishes the explosive powder power by burning
				// every selected gem.
				if(GameManager.Instance.pouvoirWaitingForSelection == GlobalEnums.pouvoirType.poudreExplosive){	
					GameManager.Instance.BurnAllSelectedGems();
				}
			}else{
				if(Gemme.current != this || !CanBeDragged())
					return;

				//POUR LE TUTO
				if(Values.LevelSelected == 1 && grid.nbMoveDone <=1){
					Debug.Log("HAHA");
					TutoManager.Instance.StopLevel1TuToAnim();
				}
						
				changeDepth(-2);
				
				// current is still this gem at this call, so playTweenPosition keeps grid.TurnEnd
				// on the tween along with grid.DragEnded. Clearing current first would drop
				// TurnEnd.
				playTweenPosition(transform.localPosition, mPosition, 0.2f,false,true);
				
				
				playTweenScale(transform.localScale, Vector3.one, 0.2f);
				
				
				Gemme.current = null;
				startTime = 0;
				tr.enabled = false;
				transform.localRotation = Quaternion.identity;
				grid.stopShaking();
			}
		}
	}

	public void StopGemMove(){
		OnPress(false);	
	}
	/// <summary>
	/// Tweens from where the gem is now to mPosition; grid.TurnEnd is attached only when this gem
	/// is current.
	/// </summary>
	public void moveToPosition(float duration, bool gravityCallback = false)
	{
		playTweenPosition(transform.localPosition, mPosition, duration, gravityCallback);
	}
	
	#region TWEENER
	
	protected virtual void playTweenScale(Vector3 from, Vector3 to, float duration)
	{
		ts.ResetToBeginning();
		ts.from = from;
		ts.to = to;
		ts.duration = duration;
		ts.PlayForward();
	}
	
	/// <summary>
	/// Each callback is added and then removed again when its condition is false. onFinished ends
	/// up holding EndGravity only for gravity moves, grid.DragEnded only for drag releases, and
	/// grid.TurnEnd only while this gem is current. A callback left on the tween by an earlier call
	/// is also dropped when this call does not want it.
	/// </summary>
	protected virtual void playTweenPosition(Vector3 from, Vector3 to, float duration, bool gravityCallback = false, bool draggedCallback = false)
	{
		tp.ResetToBeginning();
		tp.from = from;
		tp.to = to;
		tp.duration = duration;
		EventDelegate.Add(tp.onFinished, new EventDelegate.Callback(EndGravity));
		if(!gravityCallback)
			EventDelegate.Remove(tp.onFinished, new EventDelegate.Callback(EndGravity));
		else
		{
			if(Mathf.Abs(mI - mIbeforeGravity) == 1)
			{
			}
		}
		
		EventDelegate.Add(tp.onFinished, new EventDelegate.Callback(grid.DragEnded));
		if(!draggedCallback)
			EventDelegate.Remove(tp.onFinished, new EventDelegate.Callback(grid.DragEnded));
		
		EventDelegate.Add(tp.onFinished, new EventDelegate.Callback(grid.TurnEnd));
		if(Gemme.current != this)
			EventDelegate.Remove(tp.onFinished, new EventDelegate.Callback(grid.TurnEnd));
		
		
		tp.PlayForward();
	}
	
	#endregion

	/// <summary>
	/// Moves the gem down by one step if it can and returns true, or returns false if it cannot. A
	/// gem on the bottom row or one that cannot gravitate stays put.
	/// </summary>
	public virtual bool ApplyGravity(float cellSize, int boardH)
	{
		if(!CanGravitate())
			return false;
		
		if(mI + 1 >= grid.h)
			return false;

		int screenHeight = GameManager.Instance.grid.UIBoard.height;
		// The border is 1% of the board height minus both border cells; a 1000 high board with no
		// border cells gives 10.
		float boardBorder = (screenHeight - GameManager.Instance.grid.borderCell*2)*0.1f/10;

		float c = cellSize*0.9f;
		float diffBoardScreen = GameManager.Instance.grid.boardYDiff;

		
		//Check if Gem/Item has reached bottom of the grid
		if(grid.board[mI + 1, mJ] != null)
		{
			int spaces = 1;
			while(mI + spaces <= grid.h - 1){
				if(grid.board[mI + spaces, mJ] != null && grid.board[mI + spaces, mJ].GemCanFallBehind()){
					spaces ++;
				}else if(grid.board[mI + spaces, mJ] == null){
					
					// The start row is recorded only on the first step of a fall, so later steps
					// keep the original value.
					if(mIbeforeGravity == -1)
						mIbeforeGravity = mI;
					
					mI += spaces;
					mFalling = true;
					grid.board[mI, mJ] = this;
					grid.board[mI - spaces, mJ] = null;
					
					// Cell to local position: x = mJ*c + (mJ+1)*border and y = (boardH-mI-1)*c +
					// (boardH-mI+1.5)*border + the board offset. With c 90, border 10, boardH 8,
					// mJ 2 and mI 5 this gives x 210 and y 225 plus the offset.
					float x = mJ*c;
					x += (mJ + 1)*boardBorder;

					float y = (boardH - mI - 1)*c;
					y += (boardH - mI + 1.5f)*boardBorder + diffBoardScreen;

					mPosition = new Vector3(x, y, 0f);

					moveToPosition(0.2f, true);

					return true;
				}else{
					break;
				}
			}
		}else{
			
			
			if(mIbeforeGravity == -1)
				mIbeforeGravity = mI;
			
			mI ++;
			mFalling = true;
			grid.board[mI, mJ] = this;
			grid.board[mI - 1, mJ] = null;
			
			
			float x = mJ*c;
			x += (mJ + 1)*boardBorder;
			
			float y = (boardH - mI - 1)*c;
			y += (boardH - mI + 1.5f)*boardBorder + diffBoardScreen;
			
			mPosition = new Vector3(x, y, 0f);
			
			moveToPosition(0.2f, true);

			return true;

		}
		return false;
	}
	
	/// <summary>
	/// Called when a gravity tween finishes. Only once no empty cell is left below does it play the
	/// landing sound scaled by the rows fallen and reset the start row. A gem spawned on top has a
	/// start row of -1, so on row 3 it counts as 4 rows.
	/// </summary>
	public void EndGravity()
	{
		if(HasNoHoleUnder())
		{
			int diff = Mathf.Abs(mI - mIbeforeGravity);

			if(getCaseType() == GlobalEnums.CaseType.Chest || getCaseType() == GlobalEnums.CaseType.Key || getCaseType() == GlobalEnums.CaseType.Bomb || getCaseType() == GlobalEnums.CaseType.Princess) 
				Debug.Log("SHOULD NOW PLAY SOUND FOR ITEM");

			
			SoundBank.Instance.PlayGemFalled(diff);
			mIbeforeGravity = -1;
		}

		// Cleared after every gravity tween, even if the gem will fall again.
		mFalling = false;
	}

	/// <summary>
	/// Counts every empty cell below in the column, not only the ones directly under the gem.
	/// </summary>
	public int NbHolesUnder(){
		int spaces = 1;
		int nbholes= 0;
		
		while(mI + spaces <= grid.h - 1){
			
			if(grid.board[mI + spaces, mJ] == null)
				nbholes ++;

			spaces ++;
		}
		return nbholes;
	}

	public bool HasNoHoleUnder(){
		int spaces = 1;
		while(mI + spaces <= grid.h - 1){
			
			if(grid.board[mI + spaces, mJ] == null)
				return false;
			
			spaces ++;
		}
		return true;
	}

	/// <summary>
	/// Shows the burning look: a 1 second ping-pong color from red-orange to a per-color target,
	/// plus a 0.1 second wobble from -10 to 10 degrees. The wobble uses the same first
	/// TweenRotation component cached as tr for the hold timer.
	/// </summary>
	public void StartPoudreExploTween(){

		TweenColor RotateAndSizeSmall = GetComponent<TweenColor>();
		RotateAndSizeSmall.from = new Color ((255.0f/255.0f),(54f/255.0f),(54f/255.0f)); //RED-ORANGE
		if(mColor == GlobalEnums.GemColors.Pink)
			RotateAndSizeSmall.to = new Color ((255.0f/255.0f),(179.0f/255.0f),(54f/255.0f)); // YELLOW
		else if(mColor == GlobalEnums.GemColors.Orange)
			RotateAndSizeSmall.to = new Color ((255.0f/255.0f),(101f/255.0f),(45f/255.0f)); //ORANGE
		else if(mColor == GlobalEnums.GemColors.Blue)
			RotateAndSizeSmall.to = new Color ((255.0f/255.0f),(105f/255.0f),(11f/255.0f)); //ORANGE
		else if(mColor == GlobalEnums.GemColors.Cyan)
			RotateAndSizeSmall.to = new Color ((255.0f/255.0f),(87f/255.0f),(54f/255.0f));// RED
		else if(mColor == GlobalEnums.GemColors.Green)
			RotateAndSizeSmall.to = new Color ((255.0f/255.0f),(87f/255.0f),(54f/255.0f)); // RED
		RotateAndSizeSmall.duration = 1f;
		RotateAndSizeSmall.style = UITweener.Style.PingPong;
		RotateAndSizeSmall.ResetToBeginning();

		TweenRotation Rotate = GetComponent<TweenRotation>();
		Rotate.from = new Vector3(0f, 0f, -10f);
		Rotate.to = new Vector3(0f, 0f, 10f);
		Rotate.duration  = 0.1f;
		Rotate.style = UITweener.Style.PingPong;
		Rotate.ResetToBeginning();

		RotateAndSizeSmall.enabled = true;
		Rotate.enabled = true;

	}

	/// <summary>
	/// Disables both tweens and restores white and no rotation, because disabling a tween leaves
	/// its last value in place.
	/// </summary>
	public void StopPoudreExploTween(){

		TweenColor RotateAndSizeSmall = GetComponent<TweenColor>();
		RotateAndSizeSmall.enabled = false;
		GetComponent<UISprite>().color = Color.white;

		TweenRotation Rotate = GetComponent<TweenRotation>();
		Rotate.enabled = false;
		transform.localRotation = Quaternion.identity;
	}
	
	/// <summary>
	/// Spawns the rainbow effect at the gem's spot under the grid and destroys it after 5 seconds.
	/// </summary>
	public void CreateExploOverMe()
	{
		GameObject rainbowExplo = GameObject.Instantiate(RainbowExplo) as GameObject;

		rainbowExplo.transform.SetParent(grid.transform);
		rainbowExplo.transform.localPosition= transform.localPosition;
		rainbowExplo.SetActive(true);
		Destroy(rainbowExplo, 5);
	}
	

	public void FioleExplode(int level)
	{
		GameObject explo = GameObject.Instantiate(ExplosionPrefab) as GameObject;
		explo.transform.parent = grid.transform;
		explo.transform.localScale = Vector3.one;
		explo.GetComponent<Explosion>().StartFioleExplosion(mI, mJ, level);
	}
	
	/// <summary>
	/// Sets exploded and then acts on the enhancement. Line, column, square and cross types spawn
	/// the matching visual and sound and ask the grid to blast that area; the square is 3 wide
	/// around the gem. A locked gem only loses its lock, and exploded is reset so the gem survives.
	/// A plain gem shows its color burst. Every path ends with no enhancement.
	/// </summary>
	public virtual void Explode()
	{
		exploded = true;
		switch(mEnhancedType)
		{
		case GlobalEnums.EnhancedType.Horizontal:
			GameManager.Instance.grid.GoSmokeGemme(mI, mJ, GetColor(), transform.localPosition,false);
			GameObject explo1 = GameObject.Instantiate(ExplosionPrefab) as GameObject;
			explo1.transform.parent = grid.transform;
			explo1.transform.localScale = Vector3.one;
			explo1.GetComponent<Explosion>().StartLineExplosion(mI, mJ);
			SoundBank.Instance.PlayLineCombo();
			grid.ExplodeLine(mI);
			break;
		case GlobalEnums.EnhancedType.Vertical:
			GameManager.Instance.grid.GoSmokeGemme(mI, mJ, GetColor(), transform.localPosition,false);
			GameObject explo2 = GameObject.Instantiate(ExplosionPrefab) as GameObject;
			explo2.transform.parent = grid.transform;
			explo2.transform.localScale = Vector3.one;
			explo2.GetComponent<Explosion>().StartCollumnExplosion(mI, mJ);
			SoundBank.Instance.PlayLineCombo();
				grid.ExplodeColumn(mJ);
			break;
		case GlobalEnums.EnhancedType.Square:
			GameManager.Instance.grid.GoSmokeGemme(mI, mJ, GetColor(), transform.localPosition,false);
			GameObject explo3 = GameObject.Instantiate(ExplosionPrefab) as GameObject;
			explo3.transform.parent = grid.transform;
			explo3.transform.localScale = Vector3.one;
			explo3.GetComponent<Explosion>().StartSquareExplosion(mI, mJ);
			SoundBank.Instance.PlaySquareExplosion();
			grid.ExplodeSquareArea(new int[2]{mI,mJ},3);
			break;
		case GlobalEnums.EnhancedType.Cross:
			GameManager.Instance.grid.GoSmokeGemme(mI, mJ, GetColor(), transform.localPosition,false);
			GameObject explo4 = GameObject.Instantiate(ExplosionPrefab) as GameObject;
			explo4.transform.parent = grid.transform;
			explo4.transform.localScale = Vector3.one;
			explo4.GetComponent<Explosion>().StartCrossExplosion(mI, mJ);
			SoundBank.Instance.PlayLineCombo();
			grid.ExplodeLine(mI);
			grid.ExplodeColumn(mJ);
			break;
		case GlobalEnums.EnhancedType.Locked:
			RemoveLock();
			SoundBank.Instance.PlayLockBroken();
			exploded = false;
			break;
		case GlobalEnums.EnhancedType.None:
			Explose();
			break;
		}
		mEnhancedType = GlobalEnums.EnhancedType.None;
	}

	/// <summary>
	/// Plays only the visual and sound of the replaced enhancement from OldEnhance; it clears no
	/// grid area and leaves OldEnhance as it is.
	/// </summary>
	public virtual void ExplodeOldEffect()
	{
		switch(OldEnhance)
		{
			case GlobalEnums.EnhancedType.Horizontal:
				GameObject explo1 = GameObject.Instantiate(ExplosionPrefab) as GameObject;
				explo1.transform.parent = grid.transform;
				explo1.transform.localScale = Vector3.one;
				explo1.GetComponent<Explosion>().StartLineExplosion(mI, mJ);
				SoundBank.Instance.PlayExplosion(false);
				break;
			case GlobalEnums.EnhancedType.Vertical:
				GameObject explo2 = GameObject.Instantiate(ExplosionPrefab) as GameObject;
				explo2.transform.parent = grid.transform;
				explo2.transform.localScale = Vector3.one;
				explo2.GetComponent<Explosion>().StartCollumnExplosion(mI, mJ);
				SoundBank.Instance.PlayExplosion(false);
				break;
			case GlobalEnums.EnhancedType.Square:
				GameObject explo3 = GameObject.Instantiate(ExplosionPrefab) as GameObject;
				explo3.transform.parent = grid.transform;
				explo3.transform.localScale = Vector3.one;
				explo3.GetComponent<Explosion>().StartSquareExplosion(mI, mJ);
				SoundBank.Instance.PlayExplosion(false);
				break;
			case GlobalEnums.EnhancedType.Cross:
				GameObject explo4 = GameObject.Instantiate(ExplosionPrefab) as GameObject;
				explo4.transform.parent = grid.transform;
				explo4.transform.localScale = Vector3.one;
				explo4.GetComponent<Explosion>().StartCrossExplosion(mI, mJ);
				SoundBank.Instance.PlayExplosion(false);
				break;
		}
	}

	/// <summary>
	/// Spawns the color-matched particle prefab at the gem's world position and smoke through the
	/// grid. A color with no case gets smoke but no particles.
	/// </summary>
	public virtual void Explose(){
					GameObject explo5 =null;
					switch(mColor)
					{
						case GlobalEnums.GemColors.Blue :
						explo5 = GameObject.Instantiate(blue) as GameObject;
							break;
						case GlobalEnums.GemColors.Cyan :
						explo5 = GameObject.Instantiate(cyan) as GameObject;
							break;
						case GlobalEnums.GemColors.Green :
						explo5 = GameObject.Instantiate(green) as GameObject;
							break;
						case GlobalEnums.GemColors.Orange :
						explo5 = GameObject.Instantiate(orange) as GameObject;
							break;
						case GlobalEnums.GemColors.Pink :
						explo5 = GameObject.Instantiate(pink) as GameObject;
							break;
					}
					grid.GoSmokeGemme(mI, mJ, GetColor(), transform.localPosition,false);
					if(explo5 != null)
					explo5.transform.position =transform.position;
			exploded = true;
	}

	/// <summary>
	/// Grows the gem from 1 to 1.2 over 0.25 seconds, then the coroutine continues the color
	/// spell's explosion.
	/// </summary>
	public void ExplodeColor(SupprCouleur spellAct){

		//jeu de couleur! 

		spell = spellAct;
		TweenScale IncreaseSize = GetComponent<TweenScale>();
		
		IncreaseSize.from =  new Vector3(1f, 1f, 1f);
		IncreaseSize.to = new Vector3(1.2f,1.2f,1.0f);
		IncreaseSize.duration = 0.25f;
		
		IncreaseSize.ResetToBeginning();
		IncreaseSize.enabled = true;
		

		StartCoroutine(realExplodeColor());
	}

	public IEnumerator realExplodeColor(){

		// The wait matches the 0.25 second scale tween, so the particles appear once the gem has
		// finished growing.
		yield return new WaitForSeconds(0.25f);

		GameObject go = GameObject.Instantiate(exploColorPrefab) as GameObject;
		go.transform.parent = grid.transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = transform.localPosition; 

		if(mColor == GlobalEnums.GemColors.Blue){
			go.GetComponent<ParticleSystem>().startColor = Values.BlueRGB;

		}else if(mColor == GlobalEnums.GemColors.Cyan){
			go.GetComponent<ParticleSystem>().startColor = Values.CyanRGB;

		}else if(mColor == GlobalEnums.GemColors.Green){
			go.GetComponent<ParticleSystem>().startColor = Values.GreenRGB;

		}else if(mColor == GlobalEnums.GemColors.Orange){
			go.GetComponent<ParticleSystem>().startColor = Values.OrangeRGB;

		}else if(mColor == GlobalEnums.GemColors.Pink){
			go.GetComponent<ParticleSystem>().startColor = Values.PinkRGB;
			
		}

		Destroy(go, 4);

		// Hands the gem back to the spell only after the particles are spawned, with the particles
		// destroyed after 4 seconds.
		spell.RealExplode(this);


	}
	
	#region DEPTH
	/// <summary>
	/// Sets the absolute depth for the gem and every overlay, skipping overlays that are not
	/// assigned.
	/// </summary>
	protected virtual void setDepth(int depth)
	{
		mainSprite.depth = depth;
		if(enhanceSprite != null)
			enhanceSprite.depth = depth;
		if(verticalEffect != null)
			verticalEffect.SetDepth(depth);
		if(horizontalEffect != null)
			horizontalEffect.SetDepth(depth);
		if(SquareEffect != null)
			SquareEffect.SetDepth(depth);
		
	}
	
	/// <summary>
	/// Shifts the depth relative to its current value, so the +2 on press and -2 on release bring
	/// it back to where it started.
	/// </summary>
	protected void changeDepth(int diff)
	{
		mainSprite.depth += diff;
		
		enhanceSprite.depth += diff;
		verticalEffect.AddDepth(diff);
		horizontalEffect.AddDepth(diff);
		SquareEffect.AddDepth(diff);
		
	}
	#endregion
	
	/// <summary>
	/// Locked and prison gems never move, and no gem moves during the frog rain, good-job or
	/// game-over states.
	/// </summary>
	public virtual bool CanBeDragged() {
		if(mEnhancedType == GlobalEnums.EnhancedType.Locked || mEnhancedType == GlobalEnums.EnhancedType.Prison)
			return false;

		//if corbac on frog or goodjob or gameover is done
		if(GameManager.Instance.grid.OnFrogRain || GameManager.Instance.onGoodJob || GameManager.Instance.onGameOver)
			return false;

		return true;
	}
	/// <summary>
	/// Only prison cells stay fixed; locked gems still fall.
	/// </summary>
	public virtual bool CanGravitate() {
		if(mEnhancedType == GlobalEnums.EnhancedType.Prison)
			return false;

		if(mEnhancedType == GlobalEnums.EnhancedType.Locked)
			return true;
		
		return true;
	}
	/// <summary>
	/// Only prison cells let the gem above pass through them in ApplyGravity.
	/// </summary>
	public virtual bool GemCanFallBehind() {
		if(mEnhancedType == GlobalEnums.EnhancedType.Prison)
			return true;
		
		
		
		return false;
	}
	public virtual bool CanCombo(){
		if(mEnhancedType == GlobalEnums.EnhancedType.Prison)
			return false;
		
		return true;
	}
}
