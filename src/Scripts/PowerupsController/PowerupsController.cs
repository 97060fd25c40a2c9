/*
 * Owns the six single-instance powerups and the pools of stamina tiles. At Start it makes one
 * instance per assigned prefab and builds every tile pool. Road code calls attachPowerupToCell to
 * drop a random unlocked powerup on a plain tile, and attachStaminaToCell / releaseStamina to lend
 * and return a pooled tile that matches the cell's shape. Each of the six powerups has an in-use
 * flag, which placePowerup sets and resetPowerup clears. A collected pickup calls
 * powerupCollected, which frees it and then raises the static PowerupEvent with the pickup's
 * value. GameController's prepare-run event clears all six for a new run.
 */
using UnityEngine;

public class PowerupsController : MonoBehaviour
{
	public enum PowerupType
	{
		// 記得同步
		Boost,
		Invisible,
		Magnet,
		MegaCoin,
		CoinValue,
		Question,
		
		/// <summary>
		/// NONE marks the end of the randomly chosen range: attachPowerupToCell draws only from the
		/// types declared before it.
		/// </summary>
		NONE,
		
		// 前面這些只是昭定為了整合所有PowerupType
		ShortInvisible,
		Stamina,
		Chest,
        Leg
	}




	public delegate void PowerupEventHandler(PowerupType powerupType, Vector3 worldPos, float value);
	/// <summary>
	/// Static and raised only from powerupCollected, so subscribers hear about pickups of every
	/// type, stamina included.
	/// </summary>
	public static PowerupEventHandler PowerupEvent;

	private static PowerupsController _instance;

	public GameObject prefabBoost;
	public GameObject prefabCoinValue;
	public GameObject prefabInvisibilty;
	public GameObject prefabMagnet;
	public GameObject prefabMegaCoin;
	public GameObject prefabQuestion;

	private GameObject _instanceQuestion;
	private GameObject _instanceBoost;
	private GameObject _instanceCoinValue;
	private GameObject _instanceInvisibilty;
	private GameObject _instanceMagnet;
	private GameObject _instanceMegaCoin;

	/// <summary>
	/// True while the matching instance sits on the road. isActive reads these flags, and
	/// PowerupController reads them through isActive to decide whether to spin and accept
	/// collection.
	/// </summary>
	private bool _inUse_Question;
	private bool _inUse_Boost;
	private bool _inUse_CoinValue;
	private bool _inUse_Invisibility;
	private bool _inUse_Magnet;
	private bool _inUse_MegaCoin;


    // stamina
	public int poolInstanceCount;	
	public GameObject staminaTile_Switch;
    public GameObject staminaTile_I;
    public GameObject staminaTile_I_Half;
    public GameObject staminaTile_I_Half_Front;
    public GameObject staminaTile_I_Half_Rear;
    public GameObject staminaTile_I_Half_Both;
    public GameObject staminaTile_I_Half_Wide;
    public GameObject staminaTile_I_Broken;
    public GameObject staminaTile_I_Jump;
    public GameObject staminaTile_I_JumpDuck;
    public GameObject staminaTile_I_Duck;
    public GameObject staminaTile_L;
    public GameObject staminaTile_T;

    private StaticModel_Pool _staminaTiles_Switch;
    private StaticModel_Pool _staminaTiles_I;
	private StaticModel_Pool _staminaTiles_I_Half;
	private StaticModel_Pool _staminaTiles_I_Half_Front;
	private StaticModel_Pool _staminaTiles_I_Half_Rear;
	private StaticModel_Pool _staminaTiles_I_Half_Both;
	private StaticModel_Pool _staminaTiles_I_Half_Wide;
	private StaticModel_Pool _staminaTiles_I_Broken;
	private StaticModel_Pool _staminaTiles_I_Jump;
	private StaticModel_Pool _staminaTiles_I_JumpDuck;
	private StaticModel_Pool _staminaTiles_I_Duck;
	private StaticModel_Pool _staminaTiles_L;
	private StaticModel_Pool _staminaTiles_T;

	public StaticModel_Pool staminaTiles_Switch {	get { return _staminaTiles_Switch; } }
	public StaticModel_Pool staminaTiles_I {	get { return _staminaTiles_I; } }
	public StaticModel_Pool staminaTiles_I_Half {	get { return _staminaTiles_I_Half; } }
	public StaticModel_Pool staminaTiles_I_Half_Front {	get { return _staminaTiles_I_Half_Front; } }
	public StaticModel_Pool staminaTiles_I_Half_Rear {	get { return _staminaTiles_I_Half_Rear; } }
	public StaticModel_Pool staminaTiles_I_Half_Both {	get { return _staminaTiles_I_Half_Both; } }
	public StaticModel_Pool staminaTiles_I_Half_Wide {	get { return _staminaTiles_I_Half_Wide; } }
	public StaticModel_Pool staminaTiles_I_Broken {	get { return _staminaTiles_I_Broken; } }
	public StaticModel_Pool staminaTiles_I_Jump {	get { return _staminaTiles_I_Jump; } }
	public StaticModel_Pool staminaTiles_I_JumpDuck {	get { return _staminaTiles_I_JumpDuck; } }
	public StaticModel_Pool staminaTiles_I_Duck {	get { return _staminaTiles_I_Duck; } }
	public StaticModel_Pool staminaTiles_L {	get { return _staminaTiles_L; } }
	public StaticModel_Pool staminaTiles_T {	get { return _staminaTiles_T; } }




	/// <summary>
	/// Awake stores the instance. A call made before that logs an error and still returns null.
	/// </summary>
	public static PowerupsController GetInstance()
	{
		if (_instance == null)
		{
			Debug.LogError("PowerupsController uninitialized");
		}
		return _instance;
	}

    public bool initialized;

	void Awake()
	{
		_instance = this;

		addListeners();
	}
	
	void OnDestroy()
	{
		removeListeners();
	}

	void addListeners()
	{
		GameController.OnPrepareRun += onPrepareRun;
	}

	void removeListeners()
	{
		GameController.OnPrepareRun -= onPrepareRun;
	}

	/// <summary>
	/// Called by GameController before each run, so powerups placed in the previous run are cleared
	/// and their flags freed.
	/// </summary>
	void onPrepareRun()
	{
		// reset
		reset();
	}

	/// <summary>
	/// The initialized flag lets reset run only once here, even if the flag is already set before
	/// Start. The instances and pools are created after that first reset.
	/// </summary>
	void Start()
	{
		if (!initialized)
		{
			reset ();
            initialized = true;
		}
		
		if (prefabQuestion != null)
		{
			_instanceQuestion = (GameObject)Instantiate(prefabQuestion);
			wakeMaterials(_instanceQuestion);
		}

		if (prefabBoost != null)
		{
			_instanceBoost = (GameObject)Instantiate(prefabBoost);
			wakeMaterials(_instanceBoost);
		}

		if (prefabCoinValue != null)
		{
			_instanceCoinValue = (GameObject)Instantiate(prefabCoinValue);
			wakeMaterials(_instanceCoinValue);
		}

		if (prefabInvisibilty != null)
		{
			_instanceInvisibilty = (GameObject)Instantiate(prefabInvisibilty);
			wakeMaterials(_instanceInvisibilty);
		}
		
		if (prefabMagnet != null)
		{
			_instanceMagnet = (GameObject)Instantiate(prefabMagnet);
			wakeMaterials(_instanceMagnet);
		}
		
		if (prefabMegaCoin != null)
		{
			_instanceMegaCoin = (GameObject)Instantiate(prefabMegaCoin);
			wakeMaterials(_instanceMegaCoin);
		}

        createPools();
	}
	
	void Update()
	{
	}

	public void attachPowerupToCell(RoadCell cell)
	{
		PowerupType powerupType;
		
		// With integer arguments the upper bound is exclusive, so the pick is one of the six types
		// from Boost to Question, each equally likely.
		powerupType = ((PowerupType)Random.Range(0, (int)PowerupType.NONE));
		
		// All five tests must pass. The type must not already be on the road, the cell must be a
		// plain I_Tile, the player must have unlocked it, and a roll must land at or under
		// powerupAppearChance. For example, a chance of 0.1 passes about one roll in ten, and a
		// CoinValue pick is always dropped.
		if (!isActive(powerupType) &&
		    cell.type == RoadCell.cellType.I_Tile &&
		    isUnlocked(powerupType) &&
		    Random.Range(0, 1.0f) <= GlobalSettings.GetInstance().powerupAppearChance && 
            powerupType != PowerupType.CoinValue)   // Do not want to allow coin tokens to spawn, so we simply do not let it apply.
		{
			Debug.Log("Create question powerup");
			// cell should have nothing interactive on it
			if (cell.coinObject == null &&
			    cell.bombObject == null)
			{
				Debug.Log("placing question powerup");
				// The pickup hovers one unit plus the jump height above the tile mesh. With a jump
				// height of 2 it floats 3 units up.
				placePowerup(powerupType, cell.mesh.transform.position + (Vector3.up *(1.0f + GlobalSettings.GetInstance().playerJumpHeight)));
				cell.powerupType = powerupType;
			}
		}
	}
	
	/// <summary>
	/// The pickup is freed before the event fires, so a handler can place the same type again at
	/// once. For types with no single instance, resetPowerup does nothing and only the event goes
	/// out.
	/// </summary>
	public void powerupCollected(PowerupType pT, Vector3 worldPos, float value)
	{
		FlurryController.LogEvent("Power Up Collected", "Type", pT.ToString());
		
		resetPowerup(pT);
		
		if (PowerupEvent != null)
		{
			PowerupEvent(pT, worldPos, value);	// 這裡會把值傳出去做加值判斷
		}
	}
	
	public bool isActive(PowerupType pT)
	{
		if (pT == PowerupType.Question)
		{
			return _inUse_Question;	
		}
		else if (pT == PowerupType.Boost)
		{
			return _inUse_Boost;
		}
		else if (pT == PowerupType.CoinValue)
		{
			return _inUse_CoinValue;
		}
		else if (pT == PowerupType.Invisible)
		{
			return _inUse_Invisibility;
		}
		else if (pT == PowerupType.Magnet)
		{
			return _inUse_Magnet;
		}
		else if (pT == PowerupType.MegaCoin)
		{
			return _inUse_MegaCoin;
		}
		
		// Any type outside the six tracked ones reports active. This lets stamina pickups and
		// other pooled types always respond to the player.
		return true;
	}

    /// <summary>
    /// Clears exactly the six tracked types and leaves pooled stamina tiles untouched.
    /// </summary>
    public void reset()
	{
		resetPowerup(PowerupType.Boost);
		resetPowerup(PowerupType.CoinValue);
		resetPowerup(PowerupType.Invisible);
		resetPowerup(PowerupType.Magnet);
		resetPowerup(PowerupType.MegaCoin);
		resetPowerup(PowerupType.Question);
	}

	/// <summary>
	/// The flag is cleared only when the instance exists. For a prefab left unassigned, the flag
	/// keeps whatever it held.
	/// </summary>
	public void resetPowerup(PowerupType pT)
	{
		switch (pT)
		{
		case PowerupType.Question:
			if (_instanceQuestion != null)
			{
				_inUse_Question = false;
				_instanceQuestion.transform.position = new Vector3(0, 1000.0f, 0);			// send off objcet so it's out of way
			}
			break;
			
		case PowerupType.Boost:
			if (_instanceBoost != null)
			{
				_inUse_Boost = false;
				_instanceBoost.transform.position = new Vector3(0, 1000.0f, 0);			// send off objcet so it's out of way
			}
			
			break;
			
		case PowerupType.CoinValue:
			if (_instanceCoinValue != null)
			{
				_inUse_CoinValue = false;
				_instanceCoinValue.transform.position = new Vector3(0, 1000.0f, 0);			// send off objcet so it's out of way
			}
			break;
			
		case PowerupType.Invisible:
			if (_instanceInvisibilty != null)
			{
				_inUse_Invisibility = false;
				_instanceInvisibilty.transform.position = new Vector3(0, 1000.0f, 0);			// send off objcet so it's out of way
			}
			break;
							
		case PowerupType.Magnet:
			if (_instanceMagnet != null)
			{
				_inUse_Magnet = false;
				_instanceMagnet.transform.position = new Vector3(0, 1000.0f, 0);			// send off objcet so it's out of way
			}
			break;
			
		case PowerupType.MegaCoin:
			if (_instanceMegaCoin != null)
			{
				_inUse_MegaCoin = false;
				_instanceMegaCoin.transform.position = new Vector3(0, 1000.0f, 0);			// send off objcet so it's out of way
			}
			break;
		}
	}

	/// <summary>
	/// Overwrites any current placement of the same type, because there is only one instance for
	/// each. Unassigned prefabs and untracked types do nothing.
	/// </summary>
	public void placePowerup(PowerupType pT, Vector3 pos)
	{
		switch(pT)
		{
			case PowerupType.Question:
				if (_instanceQuestion != null)
				{
					_inUse_Question = true;
					_instanceQuestion.transform.position = pos;
					// init shows the renderer again and applies the flight height, after the move
					// so that the first init records this spot as the resting position.
					_instanceQuestion.GetComponent<PowerupController>().init();
				}
				break;
			case PowerupType.Boost:
				if (_instanceBoost != null)
				{
					_inUse_Boost = true;
					_instanceBoost.transform.position = pos;
					_instanceBoost.GetComponent<PowerupController>().init();
				}
				break;
			case PowerupType.CoinValue:
				if (_instanceCoinValue != null)
				{
					_inUse_CoinValue = true;
					_instanceCoinValue.transform.position = pos;
					_instanceCoinValue.GetComponent<PowerupController>().init();
				}
				break;
			case PowerupType.Invisible:
				if (_instanceInvisibilty != null)
				{
					_inUse_Invisibility = true;
					_instanceInvisibilty.transform.position = pos;
					_instanceInvisibilty.GetComponent<PowerupController>().init();
				}
				break;
				
			case PowerupType.Magnet:
				if (_instanceMagnet != null)
				{
					_inUse_Magnet = true;
					_instanceMagnet.transform.position = pos;
					_instanceMagnet.GetComponent<PowerupController>().init();
				}
				break;
				
			case PowerupType.MegaCoin:
				if (_instanceMegaCoin != null)
				{
					_inUse_MegaCoin = true;
					_instanceMegaCoin.transform.position = pos;
					_instanceMegaCoin.GetComponent<PowerupController>().init();
				}
				break;
		}
	}

	/// <summary>
	/// Visits the object's renderer and reads the main texture of each shared material.
	/// </summary>
	private void wakeMaterials(GameObject obj)
	{
		if (obj.renderer != null)
		{
			Material[] mats;
			
			mats = obj.renderer.sharedMaterials;
			foreach (Material mat in mats)
			{
				if (mat.mainTexture != null)
				{
					Texture t;
					
					t = mat.mainTexture;
					if (t.name == string.Empty){}
				}
			}
		}
		
		// Recurses into each child, so the whole hierarchy below the instance is visited.
		foreach(Transform child in obj.transform)
		{
			wakeMaterials(child.gameObject);
		}
	}

	/// <summary>
	/// Question is always allowed. The other five need a positive count in PlayerData, and NONE and
	/// the types after it always return false.
	/// </summary>
	private bool isUnlocked(PowerupType pT)
	{
		// question marks can always appear
		if (pT == PowerupType.Question)
		{
			return true;
		}
		else if (pT == PowerupType.Boost && PlayerData.powerupBoost > 0)
		{
			return true;
		}
		else if (pT == PowerupType.CoinValue && PlayerData.powerupCoinValues > 0)
		{
			return true;
		}
		else if (pT == PowerupType.Invisible && PlayerData.powerupInvisibility > 0)
		{
			return true;
		}
		else if (pT == PowerupType.Magnet && PlayerData.powerupMagnet > 0)
		{
			return true;
		}
		else if (pT == PowerupType.MegaCoin && PlayerData.powerupMegaCoin > 0)
		{
			return true;
		}

		return false;
	}

	public void attachStaminaToCell(RoadCell cell, float val)
	{
        StaticModel_PoolItem staticModel_PoolItem;
        staticModel_PoolItem = fetchTile(cell.type);
        // A null item means the cell type has no pool or the pool gave nothing back. In that case
        // the cell's staminaObject is not set.
        if (staticModel_PoolItem != null)
        {
	        // instance set active is handled internally now
	        staticModel_PoolItem.SetRenderers(staticModel_PoolItem.prefabInstance, true);
			
	        cell.staminaObject = staticModel_PoolItem.prefabInstance;
	        staticModel_PoolItem.prefabInstance.transform.position = cell.mesh.transform.position;
	        // The orientation comes from the cell's direction, type and theme subset, so the
	        // pooled tile lines up with the road mesh beneath it.
	        staticModel_PoolItem.prefabInstance.transform.rotation = RoadCell.GetMeshOrientation(cell.direction, cell.type, cell.roadThemeSubSet);
			
	        PowerupController powerupController;
	        // The pickup script may sit on a child of the pooled tile, so the search goes down
	        // through the children.
	        powerupController = staticModel_PoolItem.prefabInstance.GetComponentInChildren<PowerupController>();
			
	        Debug.Log ("stamina cell: " + powerupController.powerupType);
			
	        powerupController.init();
	        // The value is set after init and later travels with PowerupEvent when this pickup is
	        // collected.
	        powerupController.value = val;
		}
	}

	/// <summary>
	/// Looks up the pool by the cell's current type, so the cell must keep the type it had when the
	/// tile was fetched for the item to be found.
	/// </summary>
	public void releaseStamina(RoadCell cell)
	{
		StaticModel_Pool pool;
		pool = getPool(cell.type);

		// Only an item whose instance matches the cell's staminaObject is released. With no match,
		// nothing is returned to the pool.
		if (pool.items.Find(i => i.prefabInstance == cell.staminaObject) != null)
		{
			pool.release(pool.items.Find(i => i.prefabInstance == cell.staminaObject));
		}
	}

	/// <summary>
	/// Each call builds fresh pools and replaces the previous ones.
	/// </summary>
	public void createPools()
	{
		_staminaTiles_Switch = new StaticModel_Pool();
		_staminaTiles_Switch.initialise(poolInstanceCount, staminaTile_Switch);
		
		_staminaTiles_I = new StaticModel_Pool();
		_staminaTiles_I.initialise(poolInstanceCount, staminaTile_I);
		
		_staminaTiles_I_Half = new StaticModel_Pool();
		_staminaTiles_I_Half.initialise(poolInstanceCount, staminaTile_I_Half);
		
		_staminaTiles_I_Half_Front = new StaticModel_Pool();
		_staminaTiles_I_Half_Front.initialise(poolInstanceCount, staminaTile_I_Half_Front);
		
		_staminaTiles_I_Half_Rear = new StaticModel_Pool();
		_staminaTiles_I_Half_Rear.initialise(poolInstanceCount, staminaTile_I_Half_Rear);
		
		_staminaTiles_I_Half_Both = new StaticModel_Pool();
		_staminaTiles_I_Half_Both.initialise(poolInstanceCount, staminaTile_I_Half_Both);
		
		_staminaTiles_I_Half_Wide = new StaticModel_Pool();
		_staminaTiles_I_Half_Wide.initialise(poolInstanceCount, staminaTile_I_Half_Wide);

		_staminaTiles_I_Broken = new StaticModel_Pool();
		_staminaTiles_I_Broken.initialise(poolInstanceCount, staminaTile_I_Broken);

		_staminaTiles_I_Jump = new StaticModel_Pool();
		_staminaTiles_I_Jump.initialise(poolInstanceCount, staminaTile_I_Jump);
		
		_staminaTiles_I_JumpDuck = new StaticModel_Pool();
		_staminaTiles_I_JumpDuck.initialise(poolInstanceCount, staminaTile_I_JumpDuck);
		
		_staminaTiles_I_Duck = new StaticModel_Pool();
		_staminaTiles_I_Duck.initialise(poolInstanceCount, staminaTile_I_Duck);
		
		_staminaTiles_L = new StaticModel_Pool();
		_staminaTiles_L.initialise(poolInstanceCount, staminaTile_L);
		
		_staminaTiles_T = new StaticModel_Pool();
		_staminaTiles_T.initialise(poolInstanceCount, staminaTile_T);

	}

	/// <summary>
	/// Returns null for cell types with no matching pool, which callers must handle.
	/// </summary>
	public StaticModel_PoolItem fetchTile(RoadCell.cellType cellType)
    {
		StaticModel_Pool pool = getPool(cellType);

		// this can be expected to happen from time to time
		if (pool == null)
		{
			Debug.LogWarning("CANNOT FETCH POOL: " + cellType);
			return null;
		}
		
		return (StaticModel_PoolItem)pool.fetch();
    }

	private StaticModel_Pool getPool(RoadCell.cellType cellType)
	{
		switch (cellType)
		{
		case RoadCell.cellType.I_Tile_Switch:
			return staminaTiles_Switch;

		case RoadCell.cellType.I_Tile:
			return staminaTiles_I;

		// Left and right variants of each half-tile shape share one pool, because the rotation
		// alone sets which side is used.
		case RoadCell.cellType.I_Tile_Half_L:
			return staminaTiles_I_Half;

		case RoadCell.cellType.I_Tile_Half_R:
			return staminaTiles_I_Half;

		case RoadCell.cellType.I_Tile_Half_Front_L:
			return staminaTiles_I_Half_Front;
			
		case RoadCell.cellType.I_Tile_Half_Front_R:
			return staminaTiles_I_Half_Front;
			
		case RoadCell.cellType.I_Tile_Half_Rear_L:
			return staminaTiles_I_Half_Rear;
			
		case RoadCell.cellType.I_Tile_Half_Rear_R:
			return staminaTiles_I_Half_Rear;
			
		case RoadCell.cellType.I_Tile_Half_Both_L:
			return staminaTiles_I_Half_Both;

		case RoadCell.cellType.I_Tile_Half_Both_R:
			return staminaTiles_I_Half_Both;

		case RoadCell.cellType.I_Tile_Half_Wide_L:
			return staminaTiles_I_Half_Wide;

		case RoadCell.cellType.I_Tile_Half_Wide_R:
			return staminaTiles_I_Half_Wide;
			
		case RoadCell.cellType.I_Tile_Broken:
			return staminaTiles_I_Broken;

		case RoadCell.cellType.I_Tile_Jump:
			return staminaTiles_I_Jump;
		
		case RoadCell.cellType.I_Tile_JumpDuck:
			return staminaTiles_I_JumpDuck;
		
		case RoadCell.cellType.I_Tile_Duck:
			return staminaTiles_I_Duck;
		
		case RoadCell.cellType.L_Tile:
			return staminaTiles_L;
		
		case RoadCell.cellType.T_Tile:
			return staminaTiles_T;

		// Cell types without a stamina tile get no pool. fetchTile turns this into a warning and a
		// null item.
		default:
			return null;
		}
	}

}
