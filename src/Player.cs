/*
 * Runs one player, either input-driven or steered by an attached IA component, in a
 * territory-capture game. Each frame Update turns the player toward its input or AI destination
 * and moves it through the Rigidbody2D. While it is outside its own zone it records sampled points
 * and grows a line renderer, plus an edge-collider trail on a separate object. Returning to the
 * zone turns the recorded points into new territory and cuts any other zones crossed, while
 * touching a trail splits it and starts a burn coroutine that ends in Die. Zone percentage and
 * kills feed XP, levels, scaling and UI. Die, KillPlayer and Respawn share the _isDead, _killed
 * and _isBurning flags to handle death, the extra life and game over.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using System.Collections;
using CnControls;
using TMPro;


/// <summary>
/// Start reads Rigidbody2D, LineRenderer, IA and UseSkin from this same GameObject, so they must
/// sit alongside this component.
/// </summary>
public class Player: MonoBehaviour {
	public GameObject Shape;
	public MeshFilter Zone;
    public GameObject Dot;
	public GameObject Skin;
	public string SkinId;
	public LineRenderer LineRendererForBurning;
	public GameObject PlayerNameObject;
	public TMP_FontAsset ChineseFont;
	public ParticleSystem ZoneParticles;
	public GameObject Crown;
	public GameObject CrownPrefab;

	public string PlayerName = string.Empty;
    

	/// <summary>
	/// These defaults are overwritten from GameManager in Start and again whenever UpdateSpeed is
	/// called.
	/// </summary>
	private float _baseSpeed = 15f;
	private float _baseSpeedIA = 15f;
	private float _baseRotationSpeed = 8f;
	private float _baseRotationSpeedIA = 4f;

	private GameObject _playerNameObject;
	private Vector3 _playerNameOrigOffset;

	private Vector3 _target;
	/// <summary>
	/// Holds positions sampled every frameTimeToPrint seconds while outside the own zone. The first
	/// entry is the last position before leaving. DrawZone consumes the list on return.
	/// </summary>
	private List<Vector2> _points = new List<Vector2>();
	/// <summary>
	/// Sampled every frameTimeToPrintCuttingPoints seconds, but only under the new cut algorithm
	/// and whether or not the player is inside its zone. Passed to CutZone on each visited zone.
	/// </summary>
	private List<Vector2> _cuttingPoints = new List<Vector2>();
	/// <summary>
	/// Pooled masks placed along the trail while inside another player's zone. ClearTrails
	/// deactivates them and drops the list.
	/// </summary>
	private List<GameObject> _trailMasks = new List<GameObject>();
	private bool _inZone = true;
	private bool _victory = false;
	private bool _drawing = false;
	private bool _killed = false;
	private bool _shapeDrawn;
	/// <summary>
	/// The trail is extended only after the player has moved more than 0.5 units from this
	/// position.
	/// </summary>
	private Vector3 _lastTrailPos;
	private float _exitZoneTime;

	public bool IsIA;
	private IA _ia;

	private Vector3 _lastMovement;

	private bool _inOtherZone;
	private Zone _curentZone;

	private float frameTime;
	private float frameTimeToPrint = 0.04f;
	private float frameTimeCuttingPoints = 0f;
	private float frameTimeToPrintCuttingPoints = 0.02f;

	/// <summary>
	/// Set by Hit when anti-suicide is enabled and the player touches its own trail. While it is
	/// set, Update passes the stored index on every frame.
	/// </summary>
	private bool _selfHit;
	private int _selfHitIndex;
    private LineRenderer _lineRenderer;
    private EdgeCollider2D _trailCollider;
	public int OwnerID;
	private Zone _zone;
	/// <summary>
	/// _isDead is set by Die and cleared by a successful Respawn. _killed is set only by
	/// KillPlayer, and it also makes later Die calls return immediately.
	/// </summary>
	private bool _isDead;
	private float _startTime;

	private Color _color;
	private float _zonePercent;
	/// <summary>
	/// Other players' zones entered during the current excursion. Duplicates are skipped, and
	/// DrawShape clears the list after cutting them.
	/// </summary>
	private List<Zone> zoneList = new List<Zone>(20);
	private Coroutine _burnRoutine;
	private Vector3 _lastPos;
	private bool _firstZoneUpdate = false;
	private bool _isBurning;

	private int _killCount;
	private int _serialKillCount;

	[HideInInspector]
	public Color KillColor = Color.white;

	private bool _started = false;

	private Camera _cam;

	private Player _killer;
	public int KillCount {
		get {
			return _killCount;
		}
		// Only a positive count advances the streak, so the reset to 0 in Start gives no feedback.
		// The streak is cleared in OnZoneEnter. Three kills without returning home show "Kill!",
		// "Double kill!" and "Triple kill!"; a fourth shows "Serial killer!".
		set {
			_killCount = value;

			if(OwnerID == 1) {
				UIManager.Instance.UpdateKillCount(_killCount);

				 AchievementManager.instance.SetPersistentData(AchievementKeys.Kill, _killCount);

                string killText = string.Empty;

				if(_killCount > 0) {
					
					_serialKillCount++;

					 if(_serialKillCount <= 1) {
						killText =  "Kill!";
					}
					else if(_serialKillCount <= 2) {
						killText =  "Double kill!";
					}
					else if(_serialKillCount <= 3) {
						killText =  "Triple kill!";
					}
					else {
						killText = "Serial killer!";                       
                    }

                    AchievementManager.instance.SetPersistentData(AchievementKeys.Multikill, _serialKillCount);

                    UIManager.Instance.PlayFeedback(killText, KillColor);
                }
			}

			// This grants 100 XP on every nonzero assignment, so each KillCount++ also levels AI
			// killers, not only owner 1.
			if(GameManager.instance.EnableLevelKill && _killCount != 0) {
				AddXp(100);
			}
		}
	}

	private bool _extralifeUsed;
	public bool ExtralifeUsed { get { return _extralifeUsed; } }

	private bool _isKing;
	public bool IsKing { get { return _isKing; }
		set { _isKing = value; }
	}

	public GameObject PlayerNameGameObject {
		get { return _playerNameObject; }
	}

	public LineRenderer LineRenderer {
		get { return _lineRenderer;  }
	}
	public bool Drawing {
		get { return _drawing; }
	}

	public Zone PlayerZone {
		get {
			return _zone;
		}
	}

	public Color ExplosionColor {
		get {
			return _color;
		}
		set {
			_color = value;
		}
	}

	public float ZonePercent {
		get {
			return _zonePercent;
		}
	}

	private Rigidbody2D _rigidBody;

	void Start() {
		_rigidBody = GetComponent<Rigidbody2D>();

		_baseSpeed = GameManager.instance.PlayerSpeed;
		_baseSpeedIA = GameManager.instance.IASpeed;
		_baseRotationSpeed = GameManager.instance.PlayerRotationSpeed;
		_baseRotationSpeedIA = GameManager.instance.IARotationSpeed;

		// The name label is a separate instance that follows this transform. Its color needs
		// _zone, which is why the zone lookup comes before that color is set.
		_playerNameObject = Instantiate(PlayerNameObject);
		_playerNameObject.GetComponent<FollowTarget>().references.target = transform;
		_playerNameObject.GetComponent<TextMeshPro>().text = PlayerName;
		_playerNameOrigOffset = _playerNameObject.GetComponent<FollowTarget>().references.offset;

		if(Lean.Localization.LeanLocalization.CurrentLanguage == "Chinese") {
			_playerNameObject.GetComponent<TextMeshPro>().font = ChineseFont;
		}

		_zone = Zone.GetComponent<Zone>();
		_playerNameObject.GetComponent<TextMeshPro>().color = _zone.ScoreColor;

		_ia = GetComponent<IA>();
		_lineRenderer = GetComponent<LineRenderer>();

		Crown = Instantiate(CrownPrefab);
		Crown.GetComponent<FollowTarget>().references.target = transform;
		Crown.SetActive(false);

		// Assigning through the property resets the UI kill counter for owner 1.
		if(!IsIA) {
			KillCount = 0;
		}

		UIManager.Instance.UpdateRanking();

		// The non-AI player stays idle with its name hidden until StartAnim sets _started. AI
		// players are marked started immediately.
		if(!IsIA) {
			_playerNameObject.SetActive(false);

			_zone.SetPlayerStartShadow(false);

			Camera.main.GetComponent<FollowTarget>().Target = transform;

			Invoke("StartAnim", 0.5f);
		}
		else {
			_started = true;
			_zone.SetPlayerStartShadow(false);
		}

		// The trail collider lives on its own kinematic trigger object, so ClearTrails can
		// deactivate it independently. The tag is what OnTriggerEnter2D looks for. OnDestroy
		// removes this object.
		GameObject obj = new GameObject();
       
        _trailCollider = obj.AddComponent<EdgeCollider2D>();
        _trailCollider.edgeRadius = 0.5f;
		_trailCollider.isTrigger = true;
        obj.tag = "TrailCollider";
        Rigidbody2D rb = obj.AddComponent<Rigidbody2D>();
        rb.isKinematic = true;

		// Owner 1's trail object goes on layer 0 and every other owner's on layer 9.
		if(OwnerID == 1) {
			obj.layer = 0;
		}
		else {
			obj.layer = 9;
		}

		obj.AddComponent<TrailCollider>();

		obj.name = "TrailCollider_" + OwnerID;

		// Starts the trail collider inactive with no points and both line renderers empty.
		ClearTrails();

		GetComponent<UseSkin>().Apply();

		Crown.GetComponent<FollowTarget>().references.offset = new Vector3(0f, 0f, -(1 + InventoryManager.instance.GetSkin(SkinId).crownOffset));

		if(GameManager.instance.EnableLevelZone) {
			_currentProgressCanvas = Instantiate(ProgressCanvasPrefab);
			_currentProgressCanvas.GetComponent<FollowTarget>().references.target = transform;

			_currentProgressCanvas.SetLevelBarColor(_zone.ShadowColor);
			_currentProgressCanvas.SetFill(_currentXP);

			// AI players get a random 0–249 XP head start. Then GetBigger repeats on an integer
			// delay of 15–24 seconds.
			if(IsIA) {
				//DEBUG
				AddXp(Random.Range(0, 250));

				if(GameManager.instance.EnableLevelZone) {
					Invoke("GetBigger", Random.Range(15, 25));
				}
			}
		}

		_cam = Camera.main;
	}

	/// <summary>
	/// Re-reads the four base speeds, the same way Start does, so setting changes take effect
	/// mid-game.
	/// </summary>
	public void UpdateSpeed() {
		_baseSpeed = GameManager.instance.PlayerSpeed;
		_baseSpeedIA = GameManager.instance.IASpeed;
		_baseRotationSpeed = GameManager.instance.PlayerRotationSpeed;
		_baseRotationSpeedIA = GameManager.instance.IARotationSpeed;
	}

	/// <summary>
	/// Grants 100 XP only when the player is more than 10% outside the viewport on either axis. For
	/// example, a viewport x of 1.15 grants the XP and 1.05 does not. With no main camera it always
	/// grants the XP. Either way it schedules itself again.
	/// </summary>
	void GetBigger() {
		if(Camera.main) {
			Vector2 viewportPoint = Camera.main.WorldToViewportPoint(transform.position);

			if(viewportPoint.x < (0f - 0.1f) || viewportPoint.x > (1f + 0.1f) || viewportPoint.y < (0f - 0.1f) || viewportPoint.y > (1f + 0.1f)) {
				AddXp(100);
			}

		}
		else {
			AddXp(100);
		}

		Invoke("GetBigger", Random.Range(15,25));
	}

	/// <summary>
	/// Detaches the camera, places the player at its zone offset 15 units back on z, and tweens it
	/// to z 0 in 0.25 s. A 0.3 s squash follows. Only after the whole sequence does _started turn
	/// true and the camera follow again.
	/// </summary>
	private void StartAnim() {
		FollowTarget cameraTarget = Camera.main.GetComponent<FollowTarget>();

		cameraTarget.Target = null;

		_playerNameObject.SetActive(true);
		_playerNameObject.SetActive(true);
		_zone.SetPlayerStartShadow(true);

		transform.position = new Vector3(_zone.Offset.x, _zone.Offset.y, -15f);
		
		if(!GameManager.instance.HidePlayer) {
			Skin.SetActive(true);
		}


		Sequence seq = DOTween.Sequence ();
		seq.Append(transform.DOLocalMoveZ(0f, 0.25f));
		seq.AppendCallback(delegate() {
				
				_zone.SetPlayerStartShadow(false);
		});
		seq.Append(transform.DOScale(new Vector3(1.2f,1.2f,0.5f),0.1f));
		seq.Append(transform.DOScale(new Vector3(0.8f,0.8f,2),0.1f));
		seq.Append(transform.DOScale(new Vector3(1f,1f,1f),0.1f));

		seq.AppendCallback (delegate() {

			_started = true;
			Camera.main.GetComponent<FollowTarget>().enabled = true;
			Camera.main.GetComponent<FollowTarget>().Target = transform;
		});
	}

	/// <summary>
	/// Property blocks tint each renderer without changing the shared material. The stored color is
	/// also what ExplosionColor returns and what DestroyFX uses. Both trails get the same color at
	/// half alpha.
	/// </summary>
	public void SetColor(Color color) {
		Skin skin = Skin.GetComponent<Skin>();

		foreach(Renderer renderer in skin.Renderers) {
			MaterialPropertyBlock props = new MaterialPropertyBlock();
			renderer.GetPropertyBlock(props);
			props.SetColor("_Color", color);

			renderer.SetPropertyBlock(props);
		}
			
		_color = color;
		_lineRenderer.startColor = new Color(color.r, color.g, color.b, 0.5f);
		_lineRenderer.endColor = new Color(color.r, color.g, color.b, 0.5f);
		LineRendererForBurning.startColor = new Color(color.r, color.g, color.b, 0.5f);
		LineRendererForBurning.endColor = new Color(color.r, color.g, color.b, 0.5f);
	}

	/// <summary>
	/// The game-over score is pushed here only for owner 1 without a victory, since SetPercent
	/// already pushes it on a win.
	/// </summary>
	void OnDestroy() {

		if(ZoneManager.instance != null) {
			if(OwnerID == 1 && UIManager.Instance != null && !_victory) {
				UIManager.Instance.SetGameOverScore(_zonePercent, _killCount);
			}
			
			ZoneManager.instance.DeregisterPlayer(this, !_victory);
		}
		if(_trailCollider != null) {
			Destroy(_trailCollider.gameObject);
		}
	}

	/// <summary>
	/// Update runs in this order: it waits for the intro and the game start, handles death, then
	/// covers zone detection, steering, movement, sampling and trail building. _lastPos is stored
	/// last so the next frame can use it as the exit point.
	/// </summary>
	private void Update() {

		
		if(!_started) {
			return;
		}

		if(GameManager.instance.HidePseudos) {
			_playerNameObject.gameObject.SetActive(false);
		}

		if(!GameManager.instance.IsStarted) {
			return;
		}

		if(_isDead) {
			Vector3 pos = transform.position;

			// After death this calls Die once z passes 50.
			if(pos.z > 50f) {
				Die();
			}
			return;
		}

		// The first SetPercent call only sets a baseline, so the starting territory yields no
		// feedback or XP.
		if(!_firstZoneUpdate) {
			SetPercent();
			_firstZoneUpdate = true;
		}

		//MAPS_GAME
		if(!GameManager.instance.IsMapsGame) {
			// Outside map games, the position is clamped inside a circle of Playground.Radius
			// around the world origin.
			Vector3 center = Vector3.zero;
			Vector3 newPos = transform.position - center;

			//Clamp magnitude puts values between 0 and the custom max.
			newPos = Vector3.ClampMagnitude(newPos, Playground.Instance.Radius);
			transform.position = center + newPos;
		}

		// The old algorithm also tests the own zone's polygon every frame. Under the new one, only
		// trigger callbacks drive OnZoneEnter and OnZoneExit.
		if(!GameManager.instance.EnableNewCutAlgo) {

			if(_zone.IsPointInside(transform.position)) {
				OnZoneEnter();
			}
			else {
				OnZoneExit();
			}
		}

		Vector3 movement = transform.position;

		float speed = 0f;
		float rotationSpeed = 0f;
		Quaternion angleToReach = Quaternion.identity;

		if(!IsIA) {
            Vector3 playerMovement = Vector3.zero;

			Vector3 inputVector = 
				new Vector3(CnInputManager.GetAxis("Horizontal"), CnInputManager.GetAxis("Vertical"), 0f);

			// Zero input keeps the previous heading, so the player never stops.
			playerMovement = inputVector.normalized;

            if(playerMovement.sqrMagnitude < 0.00001f) {
                playerMovement = _lastMovement;
            }

            Vector3 target = transform.position + playerMovement;

            Vector3 targetTurn = target - transform.position;
            float angle = Mathf.Atan2(targetTurn.y, targetTurn.x) * Mathf.Rad2Deg;
            // Atan2 measures from +x, while movement follows transform.up (+y), hence the 90°
            // offset. For example, input (1,0) gives 0°, which becomes -90°, so up points right.
            angle -= 90;
    
            angleToReach = Quaternion.AngleAxis(angle, Vector3.forward);

			if(GameManager.instance.EnableLevelKill || GameManager.instance.EnableLevelZone) {
				// Mathf.Lerp clamps t, so rotation grows from the base value at level 1 to base+1
				// at level 20 and stays there. Speed scales with camera zoom instead: an
				// orthographic size 1.5× CameraMinSize gives 1.5× base speed.
				rotationSpeed = Mathf.Lerp(_baseRotationSpeed, _baseRotationSpeed + 1f, (_level - 1) / 19f);
				float maxSize = _cam.orthographicSize / GameManager.instance.CameraMinSize;
				speed = _baseSpeed * maxSize;
			}
			else {
				rotationSpeed = _baseRotationSpeed;
				speed = _baseSpeed;
			}

            _lastMovement = playerMovement;
        }

		//IA
		else {
			Vector3 curDest = _ia.GetCurrentDestination();

            Vector3 targetTurn = curDest - transform.position;
            float angle = Mathf.Atan2(targetTurn.y, targetTurn.x) * Mathf.Rad2Deg;
            angle -= 90;

            angleToReach = Quaternion.AngleAxis(angle, Vector3.forward);

			if(GameManager.instance.EnableLevelKill || GameManager.instance.EnableLevelZone) {
				// AI players gain up to +2 rotation and +4 speed over levels 1–20, using the same
				// clamp.
				rotationSpeed = Mathf.Lerp(_baseRotationSpeedIA, _baseRotationSpeedIA + 2f, (_level - 1) / 19f);
				speed = Mathf.Lerp(_baseSpeedIA, _baseSpeedIA + 4f, (_level - 1) / 19f);
			}
			else {
				rotationSpeed = _baseRotationSpeedIA;
				speed = _baseSpeedIA;
			}
        }


		// deltaTime is capped at 0.04, so a long frame cannot snap the heading. At 60 fps with
		// rotationSpeed 8, each frame covers about 13% of the remaining turn.
		transform.rotation = Quaternion.Lerp(transform.rotation, angleToReach, Mathf.Min(Time.deltaTime, 0.04f) * rotationSpeed);

		// Angular velocity is zeroed so collisions cannot spin the body. The heading is set only
		// through transform.rotation.
		_rigidBody.angularVelocity = 0f;
		_rigidBody.velocity = transform.up * speed;


        if(GameManager.instance.EnableNewCutAlgo) {
            frameTimeCuttingPoints += Time.deltaTime;
            if(frameTimeCuttingPoints > frameTimeToPrintCuttingPoints) {
                _cuttingPoints.Add(transform.position);
                frameTimeCuttingPoints = 0f;
            }
        }

		if(!_inZone) {
            frameTime += Time.deltaTime;
            // One point is sampled every 0.04 s or more, and the timer restarts from 0 rather than
            // carrying over.
            if(frameTime > frameTimeToPrint) {
				_points.Add(transform.position);

				frameTime = 0f;
			}

			//Add trail collider
			if(Vector3.Distance(_lastTrailPos, transform.position) > 0.5f) {
                _lastTrailPos = transform.position;

				//MASK
				if(_inOtherZone) {

					GameObject g = PoolManager.instance.GetTrailMask();
					g.transform.DOScaleY(transform.localScale.y, 0f);
					g.transform.position = transform.position - Vector3.forward * -0.25f;
					g.transform.rotation = Quaternion.Euler(new Vector3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z + 90));
				
					_trailMasks.Add(g);
				}

                Vector3[] linePositions = new Vector3[_lineRenderer.positionCount + 1];

				//Reset start pos if first line point with z 0
				if(_lineRenderer.positionCount == 0) {
					linePositions = new Vector3[_lineRenderer.positionCount + 1];
					_lineRenderer.GetPositions(linePositions);
					linePositions[linePositions.Length - 1] = new Vector3(_lastPos.x, _lastPos.y, 0.5f);
					_lineRenderer.positionCount = linePositions.Length;
					_lineRenderer.SetPositions(linePositions);
				}

				linePositions = new Vector3[_lineRenderer.positionCount + 1];
				_lineRenderer.GetPositions(linePositions);
				linePositions[linePositions.Length - 1] = new Vector3(transform.position.x, transform.position.y, 0.5f);
				_lineRenderer.positionCount = linePositions.Length;
				_lineRenderer.SetPositions(linePositions);

                // The collider copies every line point except the two newest, which sit at or next
                // to the player. Touching the fresh head of the trail therefore does not count as
                // a hit. Nothing is built while burning. The A* graph is refreshed around the
                // current position.
                if(_lineRenderer.positionCount > 3 && !_isBurning) {
                    Vector3[] positions = new Vector3[_lineRenderer.positionCount];
                    _lineRenderer.GetPositions(positions);

                    List<Vector2> p2d = new List<Vector2>();

					for(int i = 0; i < positions.Length - 2; i++) {
                        p2d.Add(positions[i]);
                    }

                    _trailCollider.points = p2d.ToArray();

                    TrailCollider trail = _trailCollider.GetComponent<TrailCollider>();
					if(!_trailCollider.gameObject.activeInHierarchy) {
						_trailCollider.gameObject.SetActive(true);
					}
					
					trail.Init();

                    trail.OwnerID = OwnerID;

					Bounds bounds = new Bounds(transform.position, new Vector3(0.5f, 0.5f, 0.5f));
					AstarPath.active.UpdateGraphs(bounds);
				}
			}
		}

		_lastPos = transform.position;

		if(_selfHit) {
			AntiSuicideTrailRecalculation(_selfHitIndex);
		}
	}

	private void LateUpdate() {
		
	}

	/// <summary>
	/// The _inZone guard makes repeated calls no-ops. Returning while burning throws the trail away
	/// instead of claiming territory, and stops the burn coroutine, because BurnTail continues only
	/// while _isBurning holds.
	/// </summary>
	private void OnZoneEnter() {
		if(!_inZone) {
			if(_isBurning) {
				_isBurning = false;
				_points.Clear();
				_cuttingPoints.Clear();
				ClearTrails();
			}
			else {
				DrawShape();
			}

			_zone.ReinitPlayerExitPosition();
			_inZone = true;

			if(IsIA) {
				_ia.ChooseDestinations();
			}
			else {
                if(GameManager.instance.Vibrations) {
					VibrationUtils.Vibrate(VibrationUtils.VibrationType.Medium);
				}

				// Records how many whole seconds this excursion lasted.
				float timeOutZone = Time.time - _exitZoneTime;
                AchievementManager.instance.SetPersistentData(AchievementKeys.SecondsOutsideZone, Mathf.RoundToInt(timeOutZone));

                _serialKillCount = 0;
            }

			frameTime = 0f;
			
			StopInZoneFX();
		}
	}

	/// <summary>
	/// Adds the last in-zone position as the first point of the new excursion, and clears any stale
	/// burning state.
	/// </summary>
	private void OnZoneExit() {

		if(_inZone) {
			_inZone = false;

			_points.Add(_lastPos);
			_zone.SetPlayerExitPosition(_lastPos);

			_isBurning = false;
			_exitZoneTime = Time.time;
		}
	}

	/// <summary>
	/// Touching your own trail counts only if that trail reports IsActive. Touching another
	/// player's trail makes that trail's owner burn, with this player credited as the killer.
	/// </summary>
	public void OnTriggerEnter2D(Collider2D other) {
        if(other.CompareTag("TrailCollider") && !_isDead) {
			TrailCollider trail = other.GetComponent<TrailCollider>();

			if(trail.OwnerID == OwnerID) {
				if(trail.IsActive) {
					Hit(trail, this);
				}
			}
			else {
				Player enemy = ZoneManager.instance.GetPlayerByID(trail.OwnerID);

				if(enemy != null) {
					enemy.Hit(trail, this);
				}
			}
		}
		else if(other.CompareTag("Zone")) {
			Zone zone = other.transform.GetComponent<Zone>();

			if(zone.OwnerID != OwnerID) {
				OnZoneEnter(zone);
			}
			else {
				OnZoneEnter();
			}
		}
    }

	public void OnTriggerExit2D(Collider2D other) {
		if(other.CompareTag("Zone")) {
			Zone zone = other.transform.GetComponent<Zone>();

			if(zone.OwnerID != OwnerID) {
				OnZoneExit(zone);
			}
			else {
				OnZoneExit();
			}
		}
	}

	/// <summary>
	/// _curentZone tracks only the most recently entered foreign zone.
	/// </summary>
	private void OnZoneEnter(Zone zone) {
		if(!zoneList.Contains(zone)) {
			zoneList.Add(zone);
		}

		_curentZone = zone;

		_inOtherZone = true;

		zone.OnPlayerEnter(this);

		InZoneFX(zone);
	}

	/// <summary>
	/// Exiting a zone other than the latest one keeps _inOtherZone set. For example, entering A
	/// then B and leaving A keeps masks being placed while inside B.
	/// </summary>
	private void OnZoneExit(Zone zone) {
		if(zone == _curentZone) {
			_inOtherZone = false;
		}

		zone.OnPlayerExit(this);

		StopInZoneFX();
	}
  
    /// <summary>
    /// Unlike OnZoneExit, this leaves _inOtherZone and _curentZone untouched.
    /// </summary>
    public void ForceZoneExit(Zone zone) {
        zone.OnPlayerExit(this);
        StopInZoneFX();
	}

	//Percent

	private bool _firstPercent = true;
	/// <summary>
	/// _zonePercent uses a 0–100 scale. For example, going from 12 to 12.5 shows "+0.50%" and
	/// grants 10 XP to the non-AI player or 50 XP to an AI. A shrinking zone yields no feedback but
	/// passes a negative amount to AddXp.
	/// </summary>
	public void SetPercent() {
		if(_isDead) {
			return;
		}
		float prevPercent = _zonePercent;
		_zonePercent = Playground.Instance.GetPercent(_zone.GetMeshArea());
		float newPercent = _zonePercent - prevPercent;

		if(_firstPercent) {
			_firstPercent = false;
		}
		else {
			float roundedPercent = Mathf.Round(newPercent * 100f) / 100f;

			if(GameManager.instance.EnableFeedbacks && OwnerID == 1 && roundedPercent > 0) {
				UIManager.Instance.PlayFeedback("+" + roundedPercent.ToString("F2") + "%", _zone.ShadowColor);
			}

			if(GameManager.instance.EnableLevelZone) {
				//1% = 20xp = 5%  lvl 
				if(!IsIA) {
					AddXp(Mathf.RoundToInt(newPercent * 20f));
				} else {
					//DEBUG
					AddXp(Mathf.RoundToInt(newPercent * 100f));
				}

			}
		}

		if(OwnerID == 1) {
			UIManager.Instance.UpdateScore(_zonePercent);

            // Achievement values store the percent times 100, floored, so 45.67% is stored as
            // 4567.
            AchievementManager.instance.SetPersistentData(AchievementKeys.GameScore, Mathf.FloorToInt(_zonePercent * 100f));
			
			if(_killCount <= 0) {
                AchievementManager.instance.SetPersistentData(AchievementKeys.PacificScore, Mathf.FloorToInt(_zonePercent * 100f));
            }
		}

		UIManager.Instance.UpdateRanking();

		// Reaching 100% triggers victory. The zone is copied for the end screen, and WinFinish
		// runs 2 s later.
		if(_zonePercent >= 100f) {
			UIManager.Instance.references.VictoryFX.SetActive(true);
			UIManager.Instance.SetGameOverScore(_zonePercent, _killCount);
			_victory = true;

			CopyZone();

			Invoke("WinFinish", 2f);
		}
	}

	/// <summary>
	/// Stopping _started freezes Update before the game-over screen opens.
	/// </summary>
	void WinFinish() {
		_started = false;

		UIManager.Instance.ShowGameOver(_drawing, this);
	}

    

    
    // Draw shape
	private void DrawShape() {
        // Order matters here: the own zone grows from _points first, then each visited zone still
        // alive is cut against it. The old algorithm then checks for enclosed zones, and only
        // after that are all buffers cleared. _drawing stays true afterwards and is passed to the
        // game-over calls.
        _drawing = true;
        _zone.DrawZone(_points);
		for(int i = 0; i < zoneList.Count; i++) {
            if(zoneList[i] != null && !zoneList[i].IsDestroyed) {
                zoneList[i].CutZone(_zone, _cuttingPoints);
			}
		}

		//Only old algo
		if(!GameManager.instance.EnableNewCutAlgo) {
            ZoneManager.instance.CheckEncompass(_zone);
        }

        zoneList.Clear();

        _points.Clear();
        _cuttingPoints.Clear();
        ClearTrails();

		GameManager.instance.AdaptCamera();
	}

    private void ClearTrails() {

		// Every collider point queues a pathfinding update before the points are erased, because
		// Update marked the graph as the trail grew.
		foreach(Vector2 v in _trailCollider.points) {
			Bounds bounds = new Bounds(v, new Vector3(0.5f, 0.5f, 0.5f));
			GameManager.instance.AddAstarRecalculation(bounds);
		}

        List<Vector2> emptyList = new List<Vector2>();
        _trailCollider.points = emptyList.ToArray();
        _trailCollider.gameObject.SetActive(false);

		for(int i = 0; i < _trailMasks.Count; i++) {
			_trailMasks[i].SetActive(false);
		}

		_trailMasks = new List<GameObject>();
	
		_lineRenderer.SetPositions(new Vector3[] { });
        _lineRenderer.positionCount = 0;
		LineRendererForBurning.SetPositions(new Vector3[] { });
		LineRendererForBurning.positionCount = 0;
    }

	private void AntiSuicideTrailRecalculation(int hitIndex) {
	}


	/// <summary>
	/// Does nothing while already burning. The trail point nearest the killer is chosen from the
	/// same range the collider uses, excluding the two newest points. The line is then split so
	/// both halves share that point. With 10 points and nearest index 3, the burning line gets 0–3
	/// and the main line keeps 3–9.
	/// </summary>
	private void Hit(TrailCollider trail, Player killer) {
		if(_isBurning) {
			return;
		}

		int selfHitIndex = 0;
		float shortestDist = Mathf.Infinity;
		//Détection de l'index 0 de la destruction
		Vector3 hit = killer.transform.position;
        for(int i = 0; i < _lineRenderer.positionCount - 2; i++) {
            float dist = Vector2.Distance(_lineRenderer.GetPosition(i), hit);

			if(dist < shortestDist) {
				selfHitIndex = i;
				shortestDist = dist;
			}
		}

		// With anti-suicide on, a self-hit only records the index and skips burning and death.
		if(GameManager.instance.EnableAntiSuicide) {
			//Self hit
			if(killer.OwnerID == OwnerID) {
				_selfHit = true;
				_selfHitIndex = selfHitIndex;
				return;
			}
		}

		if(!IsIA && GameManager.instance.Vibrations) {
			VibrationUtils.Vibrate(VibrationUtils.VibrationType.Strong);
		}

		if(IsIA && killer.OwnerID == 1 && GameManager.instance.Vibrations) {
			VibrationUtils.Vibrate(VibrationUtils.VibrationType.Medium);
		}

		_killer = killer;

		_isBurning = true;

		Vector3[] positions = new Vector3[_lineRenderer.positionCount];
		_lineRenderer.GetPositions(positions);

		List<Vector3> trailPos = new List<Vector3>();
		List<Vector3> previousTrailPos = new List<Vector3>();

		for(int i = 0; i < selfHitIndex + 1; i++) {
			if(i < _lineRenderer.positionCount) {
				trailPos.Add(_lineRenderer.GetPosition(i));
			}
		}
		for(int i = selfHitIndex; i < _lineRenderer.positionCount; i++) {
			if(i < _lineRenderer.positionCount) {
				previousTrailPos.Add(_lineRenderer.GetPosition(i));
			}
		}

		LineRendererForBurning.positionCount = trailPos.Count;
		LineRendererForBurning.SetPositions(trailPos.ToArray());

		_lineRenderer.positionCount = previousTrailPos.Count;
		_lineRenderer.SetPositions(previousTrailPos.ToArray());

		HitRecursive();
	}

	private void HitRecursive() {
		_burnRoutine = StartCoroutine(BurnTail(0.01f));
	}

	/// <summary>
	/// Each tick first waits 0.01 s. The removal count is scaled to frame rate: the base is 4 (2
	/// with slow burn) times 60/fps, rounded up, so 30 fps removes 8 and 120 fps removes 2. Both
	/// halves burn away from the hit point, the burning line from its end and the main line from
	/// its start.
	/// </summary>
	IEnumerator BurnTail(float delay) {
		yield return new WaitForSeconds(delay);

		int nbToDestroyPerFrame = 4;

		if(GameManager.instance.EnableSlowTailBurn) {
			nbToDestroyPerFrame = 2;
		}

		float frameRate = 1f / Time.deltaTime;

		nbToDestroyPerFrame = Mathf.CeilToInt((60f / frameRate) * nbToDestroyPerFrame);

		//LineRendererForBurning
		if(LineRendererForBurning.positionCount > 0) {
			Vector3[] positions = new Vector3[LineRendererForBurning.positionCount];
			LineRendererForBurning.GetPositions(positions);

			List<Vector3> p2d = new List<Vector3>();

			p2d.AddRange(positions);

			for(int i = 0; i < nbToDestroyPerFrame; i++) {
				if(p2d.Count > 0) {
					p2d.RemoveAt(p2d.Count - 1);
				}
			}

			LineRendererForBurning.positionCount = p2d.Count;
			LineRendererForBurning.SetPositions(p2d.ToArray());
		}

		//LineRenderer 
		if(_lineRenderer.positionCount > 0) {
			Vector3[] positions = new Vector3[_lineRenderer.positionCount];
			_lineRenderer.GetPositions(positions);

			List<Vector3> p2d = new List<Vector3>();

			p2d.AddRange(positions);

			for(int i = 0; i < nbToDestroyPerFrame; i++) {
				if(p2d.Count > 0) {
					p2d.RemoveAt(0);
				}
			}

			_lineRenderer.positionCount = p2d.Count;
			_lineRenderer.SetPositions(p2d.ToArray());
		}

		// Death comes only once the main line, which reaches the player, is empty. If OnZoneEnter
		// cleared _isBurning first, the chain simply stops.
		if(_lineRenderer.positionCount <= 0 && _isBurning) {
			Die();
		}
		else if(_isBurning && !_isDead) {
			HitRecursive();
		}
	}

	public void CheckBestScore() {
		if(_zonePercent > GameManager.instance.BestScore && OwnerID == 1) {
			GameManager.instance.SetBestScore(_zonePercent);
		}
	}

	/// <summary>
	/// The destroy flag controls only CopyZone and DestroyFX. Owner 1 with an unused extra life and
	/// an available rewarded video is deactivated but kept, so Respawn can revive it. Otherwise the
	/// player goes through KillPlayer. Every other owner is destroyed along with its zone.
	/// </summary>
	public void Die(bool destroy = true) {

        if(_killed) {
			return;
		}

		if(_zonePercent > GameManager.instance.BestScore && OwnerID == 1) {
			GameManager.instance.SetBestScore(_zonePercent);
		}

		if(_burnRoutine != null) {
			StopCoroutine(_burnRoutine);
		}

		if(OwnerID == 1) {
			if(destroy) {
				CopyZone();
			}
		}

		_isDead = true;
		_isBurning = false;

		// Deactivating the object stops Update, physics and triggers for this player.
		gameObject.SetActive(false);

		_points.Clear();
        _cuttingPoints.Clear();
        ClearTrails();

        if(destroy) {
			DestroyFX();
		}

		// KillColor must be set before KillCount++, because the setter uses it for the feedback
		// text.
		if(_killer != this && _killer != null) {
			_killer.KillColor = _zone.Color;
			_killer.KillCount++;

			if(_killer.OwnerID == 1) {
				if(_isKing) {
					AchievementManager.instance.SetTemporaryData(AchievementKeys.Kingslayer, 1);
				}
			}
		}

		// The extra life can be consumed only once. On a victory it is still used up, but no panel
		// is shown.
		if(OwnerID == 1) {
			//Check RV Panel.
			if(DalmevanSauce.IsRewardedVideoAvailable() && !_extralifeUsed) {

				if(!_victory) {
					Invoke("DelayedShowRVPanel", 1f);
				}
			
				Crown.SetActive(false);
				_playerNameObject.SetActive(false);
				_extralifeUsed = true;
			}
			else {
				KillPlayer(false);
			}
		}



		if(OwnerID != 1) {
			Destroy(Crown);
			_zone.Die();
			Destroy(_playerNameObject);
			if(_currentProgressCanvas) {
				Destroy(_currentProgressCanvas.gameObject);
			}
			Destroy(gameObject);
		}
	}

	private void DelayedShowRVPanel() {
		UIManager.Instance.ShowRVPanel();
	}

	/// <summary>
	/// _killed makes this a one-shot call, and it also blocks any later Die. The game-over report
	/// and the delayed game-over screen are skipped on victory. The delay is 0.5 s coming from the
	/// rewarded-video panel, 1 s otherwise.
	/// </summary>
	public void KillPlayer(bool fromRvPanel, bool fromVictory = false) {

		if(_killed) {
			return;
		}

		
		_killed = true;

		if(!fromVictory) {
			GameManager.instance.OnGameOver(Mathf.RoundToInt(_zonePercent * 100f), _killCount);
		}
		Destroy(Crown);
		_zone.Die();
		Destroy(_playerNameObject);
		if(_currentProgressCanvas) {
			Destroy(_currentProgressCanvas.gameObject);
		}
		Destroy(gameObject);

		float delay = 1f;
		if(fromRvPanel) {
			delay = 0.5f;
		}

		if(!fromVictory) {
			GameManager.instance.CallDelayedGameOver(delay, _drawing);
		}
	}

	
	/// <summary>
	/// Tries up to 100 times to find a spot inside the own zone: four random zone vertices are
	/// picked and their bounding-box center is tested. If the zone has no points or every try
	/// misses, this player is destroyed and ZoneManager spawns a fresh one.
	/// </summary>
	public void Respawn() {

		_inZone = true;
		_killed = false;

		//End game zone
		if(UIManager.Instance.references.EndZone) {
			DestroyEndZone(UIManager.Instance.references.EndZone);
		}

        List<Vector2> zonePoints = _zone.GetPoints();
        bool inZone = false;

        if(zonePoints.Count > 0) {

            int nbRespawnTries = 0;
            Vector2 randomPos = Vector2.zero;

            while(!inZone && nbRespawnTries < 100) {

                nbRespawnTries++;

                List<Vector2> randomPositions = new List<Vector2>();
                for(int i = 0; i < 4; i++) {
                    randomPositions.Add(zonePoints[Random.Range(0, zonePoints.Count)]);
                }

                randomPos = FindCenter(randomPositions);

                if(_zone.IsPointInside(new Vector3(randomPos.x, randomPos.y, 0f))) {
                    inZone = true;
                }
            }

            transform.position = new Vector3(randomPos.x, randomPos.y, transform.position.z);
        }


		if(inZone) {
			_isDead = false;

			gameObject.SetActive(true);
			_playerNameObject.SetActive(true);
		}
		else {
			_zone.Die();
			Destroy(_playerNameObject);
			if(_currentProgressCanvas) {
				Destroy(_currentProgressCanvas.gameObject);
			}
			Destroy(Crown);
			ZoneManager.instance.SpawnPlayer(false);
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Returns the center of the axis-aligned box around the points and needs at least one point.
	/// For (0,0), (4,2), (2,6) and (1,1), the x range is 0–4 and the y range is 0–6, giving (2,3).
	/// </summary>
	private Vector2 FindCenter(List<Vector2> targets) {
		Vector2 leftest = targets[0];
		Vector2 rightest = targets[0];
		Vector2 bottomest = targets[0];
		Vector2 topest = targets[0];

		for(int i = 1; i < targets.Count; i++) {
			Vector2 curPos = targets[i];

			if(curPos.x < leftest.x) {
				leftest.x = curPos.x;
			}
			else if(curPos.x > rightest.x) {
				rightest.x = curPos.x;
			}

			if(curPos.y < bottomest.y) {
				bottomest.y = curPos.y;
			}
			else if(curPos.y > topest.y) {
				topest.y = curPos.y;
			}
		}

		Vector2 center = new Vector2();

		Vector2 bottomLeft = new Vector2(leftest.x, bottomest.y);
		Vector2 topRight = new Vector2(rightest.x, topest.y);
		center = bottomLeft + 0.5f * (topRight - bottomLeft);

		return center;
	}

	/// <summary>
	/// A pooled explosion is scaled to the player's current size and colored with _color. Alpha
	/// stays at 1 until halfway through, then fades to 0. It takes the player's x and y but keeps
	/// its own previous z.
	/// </summary>
	private void DestroyFX() {
        ParticleSystem ps = PoolManager.instance.GetDestroyFX();

		ps.transform.localScale = Vector3.one * transform.localScale.x;
        ParticleSystem.ColorOverLifetimeModule psCol = ps.colorOverLifetime;
        psCol.enabled = true;

        Gradient grad = new Gradient();

        grad.SetKeys(
            new GradientColorKey[] { new GradientColorKey(_color, 0.0f), new GradientColorKey(_color, 1.0f) },
            new GradientAlphaKey[] { new GradientAlphaKey(1.0f, 0.0f), new GradientAlphaKey(1.0f, 0.5f), new GradientAlphaKey(0.0f, 1.0f) }
        );

        psCol.color = grad;

		float oldZ = ps.transform.position.z;
		ps.GetComponent<AutoDesactive>().Init();
		ps.transform.position = transform.position - Vector3.forward;

		ps.transform.position = new Vector3(ps.transform.position.x, ps.transform.position.y, oldZ);

		ps.Play();

		ParticleSystemRenderer psr = ps.GetComponent<ParticleSystemRenderer>();

		MaterialPropertyBlock props = new MaterialPropertyBlock();
		psr.GetPropertyBlock(props);
		props.SetColor("_Color", _color);

		psr.SetPropertyBlock(props);
	}

	/// <summary>
	/// Tints the pooled particle system with the shadow color of the foreign zone just entered.
	/// </summary>
	private void InZoneFX(Zone zone) {
		Color col = zone.ShadowColor;
		ParticleSystemRenderer psr = ZoneParticles.GetComponent<ParticleSystemRenderer>();

		MaterialPropertyBlock props = new MaterialPropertyBlock();
		psr.GetPropertyBlock(props);
		props.SetColor("_Color", col);

		psr.SetPropertyBlock(props);

		ZoneParticles.Play();
	}

	private void StopInZoneFX() {
		ZoneParticles.Stop();
	}

	//exit

	private List<Zone> _zoneNotExitedYet = new List<Zone>();

	private List<Collider2D> _delayedTriggerEnterList = new List<Collider2D>();
	private List<Collider2D> _delayedTriggerExitList = new List<Collider2D>();
	private List<GameObject> _debugDots = new List<GameObject>();

	/// <summary>
	/// Builds a standalone copy of the own zone for the end screen. Both copy objects share one
	/// cloned mesh but get their own material clones, with the shadow one unit behind on local z.
	/// The new copy replaces the UI's EndZone, and any previous copy is destroyed before unused
	/// assets are unloaded.
	/// </summary>
	private void CopyZone() {
		GameObject newZone = new GameObject();
		newZone.name = "Zone " + OwnerID + " Copy";
		newZone.AddComponent<EndGameZone>();
		newZone.AddComponent<MeshFilter>();
		newZone.AddComponent<MeshRenderer>();

		Mesh mesh = Instantiate(_zone.GetComponent<MeshFilter>().mesh);
		newZone.GetComponent<MeshFilter>().mesh = mesh;
		newZone.GetComponent<MeshRenderer>().material = Instantiate(_zone.GetComponent<MeshRenderer>().material);

		//ZONE SHADOW
		GameObject newZone2 = new GameObject();
		newZone2.name = "Zone " + OwnerID + " Shadow Copy";
		newZone2.AddComponent<MeshFilter>();
		newZone2.AddComponent<MeshRenderer>();
		newZone2.GetComponent<MeshFilter>().mesh = mesh;

		Material mat = Instantiate(_zone.ShadowMesh.GetComponent<MeshRenderer>().material);
		newZone2.GetComponent<MeshRenderer>().material = mat;

		newZone2.transform.SetParent(newZone.transform);
		newZone2.transform.localPosition = new Vector3(0f, 0f, 1f);

		newZone.GetComponent<EndGameZone>().ShadowMesh = newZone2.GetComponent<MeshFilter>();
		newZone.GetComponent<EndGameZone>().Color = _zone.Color;
		newZone.GetComponent<EndGameZone>().ShadowColor = _zone.ShadowColor;


		newZone.AddComponent<BoxCollider>();

		GameObject oldZone = UIManager.Instance.references.EndZone;
		UIManager.Instance.references.EndZone = newZone;

		if(oldZone != null) {
			DestroyEndZone(oldZone);

			Resources.UnloadUnusedAssets();
		}

		UIManager.Instance.SetEndZone();
	}

	/// <summary>
	/// An end zone's mesh and material instances are destroyed explicitly, since destroying the
	/// GameObject alone does not free them.
	/// </summary>
	private void DestroyEndZone(GameObject endZone) {
		Destroy(endZone.GetComponent<MeshFilter>().mesh);
		Destroy(endZone.GetComponent<EndGameZone>().ShadowMesh.mesh);
		Destroy(endZone.GetComponent<EndGameZone>().ShadowMesh.GetComponent<MeshRenderer>().material);
		Destroy(endZone.GetComponent<MeshRenderer>().material);
		Destroy(endZone);
	}

	/// <summary>
	/// Each level costs a flat 100 XP.
	/// </summary>
	private int _expToGrow = 100;
	private int _currentXP;
	private int _level = 1;
	public int Level {
		get {
			return _level;
		}
	}
	public ProgressCanvas ProgressCanvasPrefab;
	private ProgressCanvas _currentProgressCanvas;

	/// <summary>
	/// Overflow can jump several levels at once. For example, 80 + 130 = 210 XP gives +2 levels
	/// with 10 XP left. Scale becomes 1 + 0.1 per level above 1, so level 3 tweens to 1.2 and z to
	/// -0.1. The crown, name label and progress canvas are adjusted by matching amounts. The canvas
	/// fill refreshes on every call.
	/// </summary>
	private void AddXp(int amount) {
		_currentXP += amount;

		bool lvUp = false;

		if(_currentXP >= _expToGrow) {
			lvUp = true;

			_level += _currentXP / _expToGrow;

			_currentXP = _currentXP % _expToGrow;

			//Size up
			float scale = 1f + (_level - 1) * 0.1f;
			transform.DOScale(scale, 0.3f);
			float z = ((scale - 1f) * 0.5f) * -1f;
			transform.DOMoveZ(z, 0.3f);

			//Crown
			Crown.transform.DOScale(1f + (_level - 1) * 0.1f, 0.3f);

			if(InventoryManager.instance.GetSkin(SkinId).crownOffset <= 0f) {
				// Skins with no positive crownOffset raise the crown by 0.05 per level, and others
				// by 0.25 per level.
				Crown.GetComponent<FollowTarget>().references.offset.z = -(1f + InventoryManager.instance.GetSkin(SkinId).crownOffset + (_level - 1) * 0.05f);
			}
			else {
				Crown.GetComponent<FollowTarget>().references.offset.z = -(1f + InventoryManager.instance.GetSkin(SkinId).crownOffset + (_level - 1) * 0.25f);
			}
			
			z = _playerNameOrigOffset.z + ((scale - 1f) * 0.5f) * -1f;
			float y = _playerNameOrigOffset.y + ((scale - 1f) * 0.5f);

            FollowTarget ftargetName = _playerNameObject.GetComponent<FollowTarget>();

            DOTween.To(() => ftargetName.references.offset.z, x => ftargetName.references.offset.z = x, z, 0.3f);
            DOTween.To(() => ftargetName.references.offset.y, x => ftargetName.references.offset.y = x, y, 0.3f);

            if(_currentProgressCanvas) {
				float canvasScale = 0.02f * (1f + (_level - 1) * 0.1f);
				_currentProgressCanvas.transform.DOScale(canvasScale, 0.3f);
			}
			
			//Cam
			if(OwnerID == 1) {
				GameManager.instance.AdaptCamera();
			}

			if(GameManager.instance.EnableFeedbacks && OwnerID == 1) {
				Invoke("DelayedSizeUp", 0.5f);
			}
		}

		if(_currentProgressCanvas) {
			_currentProgressCanvas.SetFill(_currentXP, lvUp);
		}
	}
	/// <summary>
	/// Invoked 0.5 s after a level-up, only for owner 1 and only when feedbacks are enabled.
	/// </summary>
	private void DelayedSizeUp() {
		UIManager.Instance.PlayFeedback("Size Up!", _zone.ShadowColor);
	}
}
