/*
 * Main follow camera. Each LateUpdate eases a trigger-set offset (_offect toward _tempOffect) and
 * adds it to saved base distances. If following is off, it eases toward a frozen position plus
 * that offset. Otherwise, unless the boss cutscene is active, it picks one movement rule from the
 * player's state: grounded, launching, launch reset, vertical catch-up, wall, rope, lost control,
 * or above or below the camera. Helpers cover a slow-motion zoom, the boss cutscene coroutine,
 * field of view, skill and win cameras, and a shake.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

[System.Serializable]
public class romArea{
	public Transform start;
	public Transform end;
}
public class CameraMove : MonoBehaviour
{
    public static CameraMove self;

	public romArea[] rooms ; 
	[System.NonSerialized]
	public Transform thisTF;
	[System.NonSerialized]
	public Camera thisCamera;
	public Transform lookTarget;
	/// <summary>
	/// Offsets from the target: heigh on y, wide on z, deepth on x.
	/// </summary>
	public float heigh;
	public float wide;
	public float deepth;
    public float maxH;
	public float minH;
    Vector3 _offect;
    Vector3 _tempPosition;
    [HideInInspector]
    public bool isNeedChangeCamY;

    float cameraDampSpeed = 10;
	public bool _isFollow = true;
    public float heighLimit = 3;

    public bool isLaunching;
    bool isLuanchStay;
    public bool launchResetCam;
    float launchTimer;

    public Vector3 tempCurPos;
    public Vector3 tempCurEuler;

	[HideInInspector]
	public bool autoFindTarget = true;
    [Range(0f, 2f)]
    public float attckDeepth; 
    bool isNear;
	[Range(0, 1)]
	private float timescale = 0.4f; 
	private float duration =0.9f;
	[Range(0, 1)]
	public float nearScale;
	[Range(0, 1)]
	public float wideScale;
	private float savedeepth ;
	private float savewide ; 
	private float saveHeigh;

    public GameObject skillCamera;
	public GameObject _winCamera;

    public float _speed = 1;
    void Awake()
    {
        self = this; 
        thisTF = transform; 
    }

    void Start()
    {
		savewide = wide;
		savedeepth = deepth;
		saveHeigh = heigh;
    } 

    void LateUpdate()
    {
		// Runs before the null checks, so the offset keeps easing even without a target.
		UpdateCamerOffect ();
        if (Data.self == null)
        {
            return;
        }
        if (lookTarget == null && autoFindTarget)
        {
            if (Player.self == null)
            {
                return;
            }
            lookTarget = Player.self.myTF;
            // Snaps to the target the first time one is found, instead of lerping from far away.
            thisTF.position = new Vector3(lookTarget.position.x + deepth + _offect.x, lookTarget.position.y + heigh + _offect.y, lookTarget.position.z + wide + _offect.z);
        }
        if (lookTarget == null)
        {
            return;
        }
		if (slerp)
			Camera.main.fieldOfView = Mathf.Lerp( Camera.main.fieldOfView,targetView,1f/duration*Time.deltaTime) ;  
		if (isNeedChangeCamY)
        {
            if (thisTF.position.y >= lookTarget.position.y)
            {
                isNeedChangeCamY = false;
            }
        }
		// Rebuilt each frame from the saved base plus the current offset, so offsets never
		// accumulate.
		wide =savewide + _offect.z;
		deepth = savedeepth + _offect.x;
		heigh = saveHeigh + _offect.y;

		if (_isFollow == false) {
			// _tempPosition is the camera position captured in SetCameraOffect.
			transform.position = Vector3.Lerp (transform.position, _tempPosition + _offect, Time.deltaTime * cameraDampSpeed);
			return;
		}

        // Left empty so the DOTween moves from SetBossSpecialCameraLogic control the camera during
        // the cutscene.
        if (Data.self.isInBossSpecialCamera)
        {

        }
        else // 正常逻辑
        {
            if (Player.self.curIsCollideGround)
            {
				// z snaps to the target except during the near zoom, so the zoom can lerp
				// smoothly.
				if (!isNear)
					thisTF.position = new Vector3(thisTF.position.x, thisTF.position.y, lookTarget.position.z + wide);
                thisTF.position = Vector3.Lerp(thisTF.position, new Vector3(lookTarget.position.x + deepth, lookTarget.position.y + heigh, lookTarget.position.z + wide), Time.deltaTime * cameraDampSpeed);
            }
            else if (isLaunching)
            {
                launchTimer += Time.deltaTime;
                // The step limit is launchTimer itself, so the step grows each frame. The goal
                // sits 4 units closer on z. After 1 second the camera enters the stay state.
                thisTF.position = Vector3.MoveTowards(thisTF.position, lookTarget.position + new Vector3(deepth, heigh, wide - 4), launchTimer);
                if (launchTimer >= 1)
                {
                    isLuanchStay = true;
                    isLaunching = false;
                    launchTimer = 0;
                    isNeedChangeCamY = false;
                }
            }
            else if(!isLuanchStay)
            {
                if (launchResetCam)
                {
                    launchTimer += Time.deltaTime;
                    // The Lerp t equals the timer, so the camera reaches the goal when 1 second
                    // has passed.
                    thisTF.position = Vector3.Lerp(thisTF.position, lookTarget.position + new Vector3(deepth, heigh, wide), launchTimer);
                    if (launchTimer >= 1)
                    {
                        launchResetCam = false;
                        launchTimer = 0;
                        isNeedChangeCamY = false;
                    }
                }
                else if (isNeedChangeCamY)
                {
                    thisTF.position = new Vector3(thisTF.position.x, thisTF.position.y, lookTarget.position.z + wide);
                    thisTF.position = Vector3.Lerp(thisTF.position, new Vector3(lookTarget.position.x + deepth, lookTarget.position.y + heigh, lookTarget.position.z + wide), Time.deltaTime * cameraDampSpeed);
                }
                else if (Player.self.curIsCollideWall)
                {
					if (!isNear)
						thisTF.position = new Vector3(thisTF.position.x, thisTF.position.y, lookTarget.position.z + wide); 
                    thisTF.position = Vector3.Lerp(thisTF.position, new Vector3(lookTarget.position.x + deepth, lookTarget.position.y + heigh, lookTarget.position.z + wide), Time.deltaTime * cameraDampSpeed * 1.5f);
                }
                else if (Player.self.curIsOnRope)
                {
                    thisTF.position = Vector3.Lerp(thisTF.position, new Vector3(lookTarget.position.x + deepth, lookTarget.position.y + heigh, lookTarget.position.z + wide), Time.deltaTime * cameraDampSpeed*10);
                }
                else if (Player.self.curIsDisControl)
                {
                    thisTF.position = Vector3.Lerp(thisTF.position, new Vector3(lookTarget.position.x + deepth, lookTarget.position.y + heigh, lookTarget.position.z + wide), Time.deltaTime * cameraDampSpeed * 10);
                }
                else if (lookTarget.position.y >= thisTF.position.y + heighLimit)
                {
                    isNeedChangeCamY = true;
                }
                else if (lookTarget.position.y + heigh < thisTF.position.y)
                {
                    thisTF.position = new Vector3(thisTF.position.x, thisTF.position.y, lookTarget.position.z + wide); 
                    thisTF.position = Vector3.Lerp(thisTF.position, new Vector3(lookTarget.position.x + deepth, lookTarget.position.y + heigh, lookTarget.position.z + wide), Time.deltaTime * cameraDampSpeed * 8);
                }
                else
                {
                    // Fallback that tracks x and z but keeps the current height.
                    thisTF.position = new Vector3(lookTarget.position.x + deepth, thisTF.position.y, lookTarget.position.z + wide);
                }                
            }
        }
    }
    /// <summary>
    /// 触发boss战的特殊镜头逻辑
    /// </summary>
    public IEnumerator SetBossSpecialCameraLogic(Transform targettran)
    {
        // Saves the pose and tweens to the boss camera point over 1 second. It holds for 3
        // seconds, tweens back, then clears the flag and starts the boss. The parent of targettran
        // must carry Boss_SuperPig.
        tempCurPos = thisTF.position;
        tempCurEuler = thisTF.eulerAngles;
        thisTF.DOMove(targettran.position, 1);
        thisTF.DORotate(targettran.eulerAngles, 1);
        yield return new WaitForSeconds(3);
        thisTF.DOMove(tempCurPos, 1);
        thisTF.DORotate(tempCurEuler, 1).OnComplete(()=> {
            Data.self.isInBossSpecialCamera = false;
            targettran.parent.GetComponent<Boss_SuperPig>().SetStartLogic();
        });
    }

    public void SetMoveToLookTarget()
    {
        thisTF.position = new Vector3(lookTarget.position.x + deepth, lookTarget.position.y + heigh, lookTarget.position.z + wide);
    }

	public void cameraNear()
	{ 
			StartCoroutine (near ());
	}
	IEnumerator near()
    {
        // Damping is 4× during the zoom and multiplied by 0.25 at the end to restore it.
        // WaitForSeconds uses scaled time, so at a time scale of 0.4 the first 0.9-second wait
        // lasts 2.25 real seconds.
        cameraDampSpeed = cameraDampSpeed * 4;
		isNear = true; 
		float baseDeepth = savedeepth; 
		float baseWide = savewide;
		savedeepth = nearScale * baseDeepth; 
		savewide = wideScale * baseWide; 
		Time.timeScale = timescale;
		yield return new WaitForSeconds (duration);
    	Time.timeScale = 1;
		savedeepth = baseDeepth; 
		savewide = baseWide;
		yield return new WaitForSeconds (duration);
		isNear = false;
        cameraDampSpeed = cameraDampSpeed * 0.25f;
	}

	public void skillCameraOpen(bool isOpen, int view)
	{
		skillCamera.SetActive (isOpen); 
		skillCamera.GetComponent<Camera> ().fieldOfView = view; 
	}

	public void skillCameraOpen(bool isOpen)
	{
		skillCamera.SetActive (isOpen); 
	}

	public void setCameraView(int a)
	{
		Camera.main.fieldOfView = a; 
	}
	bool slerp;
	int targetView;
	public void setCmaeraViewSlerp(int end,float duration)
	{
		slerp = true;
		targetView = end;
	}
	bool isShaking;
	public void shakeScreen()
	{ 
		if (isShaking) {
			return;
		}
			if (isShaking == false) {
				isShaking = true;
			// Unity's bool conversion is false for a destroyed or missing transform.
			if (thisTF == false)
				return;
			thisTF.DOLocalMoveY (thisTF.localPosition.y + 0.15f, 0.05f).SetLoops (1, LoopType.Yoyo).OnComplete(()=>{
					thisTF.DOLocalMoveY (thisTF.localPosition.y - 0.15f, 0.05f).SetLoops (1, LoopType.Yoyo).OnComplete(()=>{
							isShaking = false;
						});
				});
			}

	}
    public void ShowWinCamera()
    {
        if (_winCamera)
        {
            _winCamera.SetActive(true);
        }
    }

	public void SetCameraOffect(Vector3 offect,float speed ,bool isFollow)
	{
		_tempOffect = offect;
		_speed = speed;
		_isFollow = isFollow;
		_tempPosition = thisTF.position;
		if (isFollow) {
			// This offset keeps the camera where it is now, because the current position minus the
			// target minus the base distances gives the offset. It then eases toward _tempOffect.
			_offect = thisTF.position - lookTarget.position - new Vector3 (savedeepth, saveHeigh, savewide);
		}
	}

	void UpdateCamerOffect()
	{
		_offect = Vector3.Lerp (_offect, _tempOffect, Time.deltaTime * _speed);
	}

    public void SetPreLaunchInfo()
    {
        // Starts the launch move: LateUpdate runs MoveTowards until launchTimer reaches 1.
        isLaunching = true;
        launchTimer = 0;
        launchResetCam = false;
    }
    public void SetBeginLaunchInfo()
    {
        // Releases the stay state and lerps back to the normal offset over 1 second.
        launchResetCam = true;
        launchTimer = 0;
        isLaunching = false;
        isLuanchStay = false;
    }

	public Vector3 _tempOffect;
}
