using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds one road theme's prefabs and builds a StaticModel_Pool for each, so road cells are fetched
/// from and returned to pools instead of being instantiated per cell. Most tile kinds have two
/// pools, one for subset A and one for subset B, and getPool maps a cell type plus a subset to its
/// pool. The pools must be built by createPools before any fetch, release or count call. cleanUp
/// tears them down again over several frames.
/// </summary>
public class RoadTheme : MonoBehaviour {

	public string themeName;
	public int themeIndex;
	public bool autoCreate;
	public Color backGroundColor;
	public Material floorMaterial;
    public GameObject particlesOnCam;
    public Texture t_skybox;
    /// <summary>
    /// Receives the finishThemeChange coroutine call when the async build ends, so it must be
    /// assigned whenever createPools(true) is used.
    /// </summary>
    public RoadController roadController;

    public bool needShowFloor = true;

    /// <summary>
    /// Prefabs for the tile kinds that have no A/B split, each feeding one pool. tileTunnelInterior
    /// may be left null; then no interior pool is built and interior cells get no pool.
    /// </summary>
    public GameObject	tile_opening;
	public GameObject	tileSwitch;
	public GameObject	tileTunnel;
    public GameObject tileTunnelInterior;
    /// <summary>
    /// Subset A prefabs, each copied into the pool with the matching _tilesA_ name. The left and
    /// right variants of each half tile share one prefab and one pool, as getPool shows.
    /// </summary>
    public GameObject	tileA_I;
	public GameObject	tileA_I_Half;
	public GameObject	tileA_I_Half_Front;
	public GameObject	tileA_I_Half_Rear;
	public GameObject	tileA_I_Half_Both;
	public GameObject	tileA_I_Half_Wide;
    public GameObject tileA_I_Broken;
    public GameObject tileA_I_Jump;
    public GameObject tileA_I_JumpDuck;
    public GameObject tileA_I_Duck;
    public GameObject	tileA_L;
	public GameObject	tileA_T;
	/// <summary>
	/// Subset B prefabs, mirroring the A set one to one so a cell can change its look by subset.
	/// </summary>
	public GameObject	tileB_I;
	public GameObject	tileB_I_Half;
	public GameObject	tileB_I_Half_Front;
	public GameObject	tileB_I_Half_Rear;
	public GameObject	tileB_I_Half_Both;
	public GameObject	tileB_I_Half_Wide;
    public GameObject tileB_I_Broken;
    public GameObject tileB_I_Jump;
    public GameObject tileB_I_JumpDuck;
    public GameObject tileB_I_Duck;
    public GameObject	tileB_L;
	public GameObject	tileB_T;
	/// <summary>
	/// decoArch is optional: when it is null no arch pool exists and canFetchArch returns false.
	/// decoObject gets one pool per list entry, in list order, so a pool index matches the prefab
	/// at that index.
	/// </summary>
	public GameObject	decoArch;
	public List<GameObject> decoObject;
	public string BGM;

    private int poolInstanceCount_I = 18;
    private int poolInstanceCount_Interior = 8;
    private int poolInstanceCount = 5;
	/// <summary>
	/// Backing pools. They are null until createPools fills them, and null again once
	/// deletePoolsAsync has passed them.
	/// </summary>
	StaticModel_Pool	_tile_opening;
	StaticModel_Pool	_tilesSwitch;
	StaticModel_Pool	_tilesTunnel;
    StaticModel_Pool _tilesTunnel_Interior;
    StaticModel_Pool	_tilesA_I;
	StaticModel_Pool	_tilesA_I_Half;
	StaticModel_Pool	_tilesA_I_Half_Front;
	StaticModel_Pool	_tilesA_I_Half_Rear;
	StaticModel_Pool	_tilesA_I_Half_Both;
	StaticModel_Pool	_tilesA_I_Half_Wide;
    StaticModel_Pool _tilesA_I_Broken;
    StaticModel_Pool _tilesA_I_Jump;
    StaticModel_Pool _tilesA_I_JumpDuck;
    StaticModel_Pool _tilesA_I_Duck;
    StaticModel_Pool	_tilesA_L;
	StaticModel_Pool	_tilesA_T;
	StaticModel_Pool	_tilesB_I;
	StaticModel_Pool	_tilesB_I_Half;
	StaticModel_Pool	_tilesB_I_Half_Front;
	StaticModel_Pool	_tilesB_I_Half_Rear;
	StaticModel_Pool	_tilesB_I_Half_Both;
	StaticModel_Pool	_tilesB_I_Half_Wide;
    StaticModel_Pool _tilesB_I_Broken;
    StaticModel_Pool _tilesB_I_Jump;
    StaticModel_Pool _tilesB_I_JumpDuck;
    StaticModel_Pool _tilesB_I_Duck;
    StaticModel_Pool _tilesB_L;
	StaticModel_Pool	_tilesB_T;
	StaticModel_Pool	_decoArches;
	/// <summary>
	/// One pool per decoObject prefab, in the same order.
	/// </summary>
	List<StaticModel_Pool>	_decoObjects;

	/// <summary>
	/// False from the start of createPools until every pool exists; in async mode that span covers
	/// several frames.
	/// </summary>
	bool	_themeReady;

	/// <summary>
	/// Read-only accessors over the backing pools. getPool returns through these, so they give null
	/// for any pool not yet built.
	/// </summary>
	public StaticModel_Pool tilesSwitch { get { return _tilesSwitch; } }
	public StaticModel_Pool tilesTunnel { get { return _tilesTunnel; } }
	public StaticModel_Pool tileOpening { get { return _tile_opening; } }
	public StaticModel_Pool tilesA_I { get { return _tilesA_I; } }
	public StaticModel_Pool tilesA_I_Half { get { return _tilesA_I_Half; } }
	public StaticModel_Pool tilesA_I_Half_Front { get { return _tilesA_I_Half_Front; } }
	public StaticModel_Pool tilesA_I_Half_Rear { get { return _tilesA_I_Half_Rear; } }
	public StaticModel_Pool tilesA_I_Half_Both { get { return _tilesA_I_Half_Both; } }
	public StaticModel_Pool tilesA_I_Half_Wide { get { return _tilesA_I_Half_Wide; } }
    public StaticModel_Pool tilesA_I_Broken { get { return _tilesA_I_Broken; } }
    public StaticModel_Pool tilesA_I_Jump { get { return _tilesA_I_Jump; } }
    public StaticModel_Pool tilesA_I_JumpDuck { get { return _tilesA_I_JumpDuck; } }
    public StaticModel_Pool tilesA_I_Duck { get { return _tilesA_I_Duck; } }
    public StaticModel_Pool tilesA_L { get { return _tilesA_L; } }
	public StaticModel_Pool tilesA_T { get { return _tilesA_T; } }
	public StaticModel_Pool tilesB_I { get { return _tilesB_I; } }
	public StaticModel_Pool tilesB_I_Half { get { return _tilesB_I_Half; } }
	public StaticModel_Pool tilesB_I_Half_Front { get { return _tilesB_I_Half_Front; } }
	public StaticModel_Pool tilesB_I_Half_Rear { get { return _tilesB_I_Half_Rear; } }
	public StaticModel_Pool tilesB_I_Half_Both { get { return _tilesB_I_Half_Both; } }
	public StaticModel_Pool tilesB_I_Half_Wide { get { return _tilesB_I_Half_Wide; } }
    public StaticModel_Pool tilesB_I_Broken { get { return _tilesB_I_Broken; } }
    public StaticModel_Pool tilesB_I_Jump { get { return _tilesB_I_Jump; } }
    public StaticModel_Pool tilesB_I_JumpDuck { get { return _tilesB_I_JumpDuck; } }
    public StaticModel_Pool tilesB_I_Duck { get { return _tilesB_I_Duck; } }
    public StaticModel_Pool tilesB_L { get { return _tilesB_L; } }
	public StaticModel_Pool tilesB_T { get { return _tilesB_T; } }
	public StaticModel_Pool decoArches { get { return _decoArches; } }
	public List<StaticModel_Pool> decoObjects { get { return _decoObjects; } }

	/// <summary>
	/// Selects which of the two pool sets a tile comes from (A = 0, B = 1).
	/// </summary>
	public enum roadThemeSubSet
	{
		A = 0,
		B
	}

	/// <summary>
	/// canFetchTile, maxFetchTiles and fetchTile all use this subset. releaseTile uses the cell's
	/// own recorded subset instead, so changing the subset while tiles are out still sends each
	/// tile back to the pool it came from.
	/// </summary>
	private roadThemeSubSet _subSet;

	public roadThemeSubSet subSet 
	{ 
		get 
		{ 
			return _subSet; 
		} 
		set 
		{ 
			_subSet = value; 
		} 
	}

// Use this for initialization
void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	/// <summary>
	/// Check this before fetching; while it is false the pools may be null or half-built.
	/// </summary>
	public bool themeReady { get { return _themeReady; } }

	/// <summary>
	/// Sums the free tiles in the current subset over every cell type whose integer value runs from
	/// 0 to maxCellType, skipping value 2. For maxCellType 4 it adds the free counts of types 0, 1,
	/// 3 and 4. With counts of 5, 5, 5 and 1 the total is 16 and the result is true, while a total
	/// of 14 gives false. Every summed type must map to a built pool, because maxFetchTiles reads
	/// itemsFree straight from the getPool result.
	/// </summary>
	public bool hasEnoughCellsForTJunction( int maxCellType )
	{
		int totalCells = 0;

		for ( int i = 0; i <= maxCellType; i++ )
		{
			if ( i != 2 )
			{
				totalCells += maxFetchTiles( (RoadCell.cellType)i );
			}
		}

        Debug.Log ("Cells available for T-Junction: " + totalCells.ToString ());

		// A fixed minimum of 15 free tiles is required.
		if ( totalCells >= 15 )
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Starts teardown as a coroutine on this component and returns at once, so the pools are only
	/// gone several frames later.
	/// </summary>
	public void cleanUp()
	{
        StartCoroutine (deletePoolsAsync ());
	}

	/// <summary>
	/// Uses the current subSet. getPool must return a pool for this type, or the itemsFree read
	/// throws.
	/// </summary>
	public bool canFetchTile( RoadCell.cellType cellType )
	{
		return getPool ( cellType, subSet ).itemsFree > 0;
	}

	/// <summary>
	/// Number of tiles still free in the current subset's pool for this type;
	/// hasEnoughCellsForTJunction adds these up.
	/// </summary>
	public int maxFetchTiles( RoadCell.cellType cellType )
	{
		return getPool ( cellType, subSet ).itemsFree;
	}

	/// <summary>
	/// Returns null when getPool has no pool for the type, for example tunnel interior cells when
	/// no interior prefab was set. Otherwise it returns the pool's fetch result cast to
	/// StaticModel_PoolItem.
	/// </summary>
	public StaticModel_PoolItem fetchTile( RoadCell.cellType cellType )
	{
		StaticModel_Pool pool = getPool ( cellType, subSet );
        if (pool != null)
        {
            return (StaticModel_PoolItem)pool.fetch();
        }
        return null;
	}

	public void releaseTile( RoadCell cell )
	{
		// The pool is chosen by the subset stored on the cell, not by the current subSet.
		StaticModel_Pool tilesPool = getPool ( cell.type, cell.roadThemeSubSet );

		// Finds the pooled item by comparing each item's instance with the cell's mesh object; the
		// match is then released back to that pool.
		IPoolItem match = tilesPool.items.Find ( i => i.prefabInstance == cell.mesh );
		tilesPool.release ( match );
		
		if ( cell.decoArch != null )
		{
			// The arch item is matched the same way, by instance.
			IPoolItem arch = _decoArches.items.Find ( i => i.prefabInstance == cell.decoArch );
			_decoArches.release( arch );
		}
		
		if ( cell.decoObject != null )
		{
			// A cell may carry several decorations from different pools. Each deco pool's items
			// are therefore compared against each decoration on the cell, and every match is
			// released to the pool that owns it.
			foreach ( StaticModel_Pool decoPool in _decoObjects )
			{
				foreach ( GameObject theDeco in cell.decoObject )
				{
					foreach( IPoolItem item in decoPool.items )
					{
						if ( theDeco == item.prefabInstance )
						{
							decoPool.release( item );
						}
					}

				}
			}
		}
	}

	/// <summary>
	/// Returns every item of every pool without destroying anything, so each pool goes back to its
	/// full free count. The interior and arch pools are guarded because they exist only when their
	/// prefabs were set.
	/// </summary>
	public void releaseAllTiles()
	{
		_tilesSwitch.releaseAll();
		_tilesTunnel.releaseAll();
        if (_tilesTunnel_Interior != null)
        {
            _tilesTunnel_Interior.releaseAll();
        }
        _tile_opening.releaseAll();
		_tilesA_I.releaseAll();
		_tilesA_I_Half.releaseAll();
		_tilesA_I_Half_Front.releaseAll();
		_tilesA_I_Half_Rear.releaseAll();
		_tilesA_I_Half_Both.releaseAll();
		_tilesA_I_Half_Wide.releaseAll();
        _tilesA_I_Broken.releaseAll();
        _tilesA_I_Jump.releaseAll();
        _tilesA_I_JumpDuck.releaseAll();
        _tilesA_I_Duck.releaseAll();
        _tilesA_L.releaseAll();
		_tilesA_T.releaseAll();
		_tilesB_I.releaseAll();
		_tilesB_I_Half.releaseAll();
		_tilesB_I_Half_Front.releaseAll();
		_tilesB_I_Half_Rear.releaseAll();
		_tilesB_I_Half_Both.releaseAll();
		_tilesB_I_Half_Wide.releaseAll();
        _tilesB_I_Broken.releaseAll();
        _tilesB_I_Jump.releaseAll();
        _tilesB_I_JumpDuck.releaseAll();
        _tilesB_I_Duck.releaseAll();
        _tilesB_L.releaseAll();
		_tilesB_T.releaseAll();
        // Tests the arch prefab, the same test that decided whether _decoArches was created.
        if (decoArch != null)
        {
            _decoArches.releaseAll();
        }
		foreach ( StaticModel_Pool pool in _decoObjects )
		{
			pool.releaseAll();
		}
	}

	/// <summary>
	/// Without an arch prefab there is no arch pool, so this returns false instead of reading the
	/// null pool. Call it before fetchArch, which has no guard of its own.
	/// </summary>
	public bool canFetchArch()
	{
        if (decoArch == null)
        {
            return false;
        }

        return ( _decoArches.itemsFree > 0 ) ? true : false;
	}

	public StaticModel_PoolItem fetchArch()
	{
		// Reads _decoArches directly, so it relies on a prior true result from canFetchArch.
		return (StaticModel_PoolItem)_decoArches.fetch();
	}

	public StaticModel_PoolItem fetchDeco( int poolIndex )
	{
        // Only the upper bound is checked: an index at or past the pool count gives null.
        if (poolIndex < decoObjects.Count)
        {
            return (StaticModel_PoolItem)_decoObjects[poolIndex].fetch();
        }
        return null;
	}

	/// <summary>
	/// Random.Range with ints excludes the upper bound, so with 3 deco pools this returns 0, 1 or
	/// 2. With no pools it returns 0, and fetchDeco(0) then gives null because 0 is not below a
	/// count of 0.
	/// </summary>
	public int getRandomDecoPoolIndex()
	{
		return UnityEngine.Random.Range( 0, _decoObjects.Count );
	}

	/// <summary>
	/// Clears themeReady first so callers see the theme as not ready during the build. Sync mode
	/// builds everything inside this call. Async mode spreads the build over frames and ends by
	/// starting roadController.finishThemeChange.
	/// </summary>
	public void createPools(bool async)
	{
		_themeReady = false;

        if (async)
        {
            StartCoroutine(createPoolsAsync());
        }
        else
        {
            createPoolsNonAsync();
        }
	}

    void createPoolsNonAsync()
    {
        _tile_opening = new StaticModel_Pool();
        _tile_opening.initialise(1, tile_opening);

        _tilesSwitch = new StaticModel_Pool();
        _tilesSwitch.initialise(poolInstanceCount, tileSwitch);

        _tilesTunnel = new StaticModel_Pool();
        _tilesTunnel.initialise(poolInstanceCount, tileTunnel);

        if (tileTunnelInterior != null)
        {
            _tilesTunnel_Interior = new StaticModel_Pool();
            _tilesTunnel_Interior.initialise(poolInstanceCount_I, tileTunnelInterior);
        }

        _tilesA_I = new StaticModel_Pool();
        _tilesA_I_Half = new StaticModel_Pool();
        _tilesA_I_Half_Front = new StaticModel_Pool();
        _tilesA_I_Half_Rear = new StaticModel_Pool();
        _tilesA_I_Half_Both = new StaticModel_Pool();
        _tilesA_I_Half_Wide = new StaticModel_Pool();
        _tilesA_I_Broken = new StaticModel_Pool();
        _tilesA_I_Jump = new StaticModel_Pool();
        _tilesA_I_JumpDuck = new StaticModel_Pool();
        _tilesA_I_Duck = new StaticModel_Pool();

        _tilesA_L = new StaticModel_Pool();
        _tilesA_T = new StaticModel_Pool();

        _tilesA_I.initialise(poolInstanceCount_I, tileA_I);
        _tilesA_I_Half.initialise(poolInstanceCount, tileA_I_Half);
        _tilesA_I_Half_Front.initialise(poolInstanceCount, tileA_I_Half_Front);
        _tilesA_I_Half_Rear.initialise(poolInstanceCount, tileA_I_Half_Rear);
        _tilesA_I_Half_Both.initialise(poolInstanceCount, tileA_I_Half_Both);
        _tilesA_I_Half_Wide.initialise(poolInstanceCount, tileA_I_Half_Wide);
        _tilesA_I_Broken.initialise(poolInstanceCount, tileA_I_Broken);
        _tilesA_I_Jump.initialise(poolInstanceCount, tileA_I_Jump);
        _tilesA_I_JumpDuck.initialise(poolInstanceCount, tileA_I_JumpDuck);
        _tilesA_I_Duck.initialise(poolInstanceCount, tileA_I_Duck);
        _tilesA_L.initialise(poolInstanceCount, tileA_L);
        _tilesA_T.initialise(poolInstanceCount, tileA_T);

        _tilesB_I = new StaticModel_Pool();
        _tilesB_I_Half = new StaticModel_Pool();
        _tilesB_I_Half_Front = new StaticModel_Pool();
        _tilesB_I_Half_Rear = new StaticModel_Pool();
        _tilesB_I_Half_Both = new StaticModel_Pool();
        _tilesB_I_Half_Wide = new StaticModel_Pool();
        _tilesB_I_Broken = new StaticModel_Pool();
        _tilesB_I_Jump = new StaticModel_Pool();
        _tilesB_I_JumpDuck = new StaticModel_Pool();
        _tilesB_I_Duck = new StaticModel_Pool();
        _tilesB_L = new StaticModel_Pool();
        _tilesB_T = new StaticModel_Pool();

        _tilesB_I.initialise(poolInstanceCount_I, tileB_I);
        _tilesB_I_Half.initialise(poolInstanceCount, tileB_I_Half);
        _tilesB_I_Half_Front.initialise(poolInstanceCount, tileB_I_Half_Front);
        _tilesB_I_Half_Rear.initialise(poolInstanceCount, tileB_I_Half_Rear);
        _tilesB_I_Half_Both.initialise(poolInstanceCount, tileB_I_Half_Both);
        _tilesB_I_Half_Wide.initialise(poolInstanceCount, tileB_I_Half_Wide);
        _tilesB_I_Broken.initialise(poolInstanceCount, tileB_I_Broken);
        _tilesB_I_Jump.initialise(poolInstanceCount, tileB_I_Jump);
        _tilesB_I_JumpDuck.initialise(poolInstanceCount, tileB_I_JumpDuck);
        _tilesB_I_Duck.initialise(poolInstanceCount, tileB_I_Duck);
        _tilesB_L.initialise(poolInstanceCount, tileB_L);
        _tilesB_T.initialise(poolInstanceCount, tileB_T);

        if ( decoArch != null )
        {
            _decoArches = new StaticModel_Pool();
            _decoArches.initialise(poolInstanceCount, decoArch);
        }

        // Rebuilt from scratch with one pool per prefab in list order, so indices line up with
        // decoObject.
        _decoObjects = new List<StaticModel_Pool>();
        for (int i = 0; i < decoObject.Count; i++)
        {
            StaticModel_Pool pool = new StaticModel_Pool();
            pool.initialise(poolInstanceCount, decoObject[i]);
            _decoObjects.Add(pool);
        }

        // Set only after the last pool exists.
        _themeReady = true;
    }

    /// <summary>
    /// The L and R variants of each half tile map to the same pool, so both sides share instances.
    /// Any type not listed, and any subset other than A or B, falls through to null.
    /// </summary>
    StaticModel_Pool getPool( RoadCell.cellType cellType, roadThemeSubSet cellSubSet )
	{
		switch( cellType )
		{
		case RoadCell.cellType.Opening_Tile: return tileOpening;
		case RoadCell.cellType.I_Tile_Switch: return tilesSwitch;
		case RoadCell.cellType.I_Tile_Tunnel: return tilesTunnel;
        // Null when no interior prefab was given.
        case RoadCell.cellType.I_Tile_TunnelInterior: return _tilesTunnel_Interior;
        case RoadCell.cellType.I_Tile:     			if ( cellSubSet == roadThemeSubSet.A )	{ return tilesA_I; } 
			else if ( cellSubSet == roadThemeSubSet.B ){ return tilesB_I; } break;
		case RoadCell.cellType.I_Tile_Half_L:    		if ( cellSubSet == roadThemeSubSet.A ) 	{ return tilesA_I_Half; } 
			else if ( cellSubSet == roadThemeSubSet.B )	{ return tilesB_I_Half; } break;
		case RoadCell.cellType.I_Tile_Half_R:    		if ( cellSubSet == roadThemeSubSet.A )  { return tilesA_I_Half; } 
			else if ( cellSubSet == roadThemeSubSet.B )	{ return tilesB_I_Half; } break;
		case RoadCell.cellType.I_Tile_Half_Front_L: 		if ( cellSubSet == roadThemeSubSet.A )  { return tilesA_I_Half_Front; } 
			else if ( cellSubSet == roadThemeSubSet.B )	{ return tilesB_I_Half_Front; } break;
		case RoadCell.cellType.I_Tile_Half_Front_R:		if ( cellSubSet == roadThemeSubSet.A )  { return tilesA_I_Half_Front; } 
			else if ( cellSubSet == roadThemeSubSet.B )	{ return tilesB_I_Half_Front; } break;
		case RoadCell.cellType.I_Tile_Half_Rear_L: 		if ( cellSubSet == roadThemeSubSet.A )  { return tilesA_I_Half_Rear; } 
			else if ( cellSubSet == roadThemeSubSet.B )	{ return tilesB_I_Half_Rear; } break;
		case RoadCell.cellType.I_Tile_Half_Rear_R:		if ( cellSubSet == roadThemeSubSet.A )  { return tilesA_I_Half_Rear; } 
			else if ( cellSubSet == roadThemeSubSet.B )	{ return tilesB_I_Half_Rear; } break;
		case RoadCell.cellType.I_Tile_Half_Both_L:     	if ( cellSubSet == roadThemeSubSet.A )  { return tilesA_I_Half_Both; } 
			else if ( cellSubSet == roadThemeSubSet.B ) { return tilesB_I_Half_Both; } break;
		case RoadCell.cellType.I_Tile_Half_Both_R:     	if ( cellSubSet == roadThemeSubSet.A )  { return tilesA_I_Half_Both; } 
			else if ( cellSubSet == roadThemeSubSet.B ) { return tilesB_I_Half_Both; } break;
		case RoadCell.cellType.I_Tile_Half_Wide_L:     	if ( cellSubSet == roadThemeSubSet.A )  { return tilesA_I_Half_Wide; } 
			else if ( cellSubSet == roadThemeSubSet.B ) { return tilesB_I_Half_Wide; } break;
		case RoadCell.cellType.I_Tile_Half_Wide_R:     	if ( cellSubSet == roadThemeSubSet.A )  { return tilesA_I_Half_Wide; } 
			else if ( cellSubSet == roadThemeSubSet.B ) { return tilesB_I_Half_Wide; } break;
        case RoadCell.cellType.I_Tile_Broken:           if (cellSubSet == roadThemeSubSet.A) { return tilesA_I_Broken; }
            else if (cellSubSet == roadThemeSubSet.B)   { return tilesB_I_Broken; } break;
        case RoadCell.cellType.I_Tile_Jump:           if (cellSubSet == roadThemeSubSet.A) { return tilesA_I_Jump; }
            else if (cellSubSet == roadThemeSubSet.B) { return tilesB_I_Jump; } break;
        case RoadCell.cellType.I_Tile_JumpDuck:           if (cellSubSet == roadThemeSubSet.A) { return tilesA_I_JumpDuck; }
            else if (cellSubSet == roadThemeSubSet.B) { return tilesB_I_JumpDuck; } break;
        case RoadCell.cellType.I_Tile_Duck:           if (cellSubSet == roadThemeSubSet.A) { return tilesA_I_Duck; }
            else if (cellSubSet == roadThemeSubSet.B) { return tilesB_I_Duck; } break;
        case RoadCell.cellType.L_Tile: if (cellSubSet == roadThemeSubSet.A) { return tilesA_L; }
            else if (cellSubSet == roadThemeSubSet.B) { return tilesB_L; } break;
		case RoadCell.cellType.T_Tile:   if ( cellSubSet == roadThemeSubSet.A ) 	{ return tilesA_T; }
			else if ( cellSubSet == roadThemeSubSet.B )  { return tilesB_T; } break;
		}
        return null;
	}

    /// <summary>
    /// Builds the same pools as the sync path, but yields a WaitForEndOfFrame after each group so
    /// the instantiation is spread across frames. Here the opening pool gets poolInstanceCount
    /// instances and the interior pool gets poolInstanceCount_Interior. Between yields some fields
    /// are still null or hold the previous pools, which is why themeReady stays false until the
    /// end.
    /// </summary>
    IEnumerator createPoolsAsync()
    {
        _tile_opening = new StaticModel_Pool();
        _tile_opening.initialise(poolInstanceCount, tile_opening);
        yield return new WaitForEndOfFrame();

        _tilesSwitch = new StaticModel_Pool();
        _tilesSwitch.initialise(poolInstanceCount, tileSwitch);
        yield return new WaitForEndOfFrame();

        _tilesTunnel = new StaticModel_Pool();
        _tilesTunnel.initialise(poolInstanceCount, tileTunnel);
        yield return new WaitForEndOfFrame();

        if (tileTunnelInterior != null)
        {
            _tilesTunnel_Interior = new StaticModel_Pool();
            _tilesTunnel_Interior.initialise(poolInstanceCount_Interior, tileTunnelInterior);
            yield return new WaitForEndOfFrame();
        }

        // For each subset, creating the pool objects and initialising them fall in separate
        // frames.
        _tilesA_I = new StaticModel_Pool();
        _tilesA_I_Half = new StaticModel_Pool();
        _tilesA_I_Half_Front = new StaticModel_Pool();
        _tilesA_I_Half_Rear = new StaticModel_Pool();
        _tilesA_I_Half_Both = new StaticModel_Pool();
        _tilesA_I_Half_Wide = new StaticModel_Pool();
        _tilesA_I_Broken = new StaticModel_Pool();
        _tilesA_I_Jump = new StaticModel_Pool();
        _tilesA_I_JumpDuck = new StaticModel_Pool();
        _tilesA_I_Duck = new StaticModel_Pool();

        _tilesA_L = new StaticModel_Pool();
        _tilesA_T = new StaticModel_Pool();
        yield return new WaitForEndOfFrame();

        _tilesA_I.initialise(poolInstanceCount_I, tileA_I);
        _tilesA_I_Half.initialise(poolInstanceCount, tileA_I_Half);
        _tilesA_I_Half_Front.initialise(poolInstanceCount, tileA_I_Half_Front);
        _tilesA_I_Half_Rear.initialise(poolInstanceCount, tileA_I_Half_Rear);
        _tilesA_I_Half_Both.initialise(poolInstanceCount, tileA_I_Half_Both);
        _tilesA_I_Half_Wide.initialise(poolInstanceCount, tileA_I_Half_Wide);
        _tilesA_I_Broken.initialise(poolInstanceCount, tileA_I_Broken);
        _tilesA_I_Jump.initialise(poolInstanceCount, tileA_I_Jump);
        _tilesA_I_JumpDuck.initialise(poolInstanceCount, tileA_I_JumpDuck);
        _tilesA_I_Duck.initialise(poolInstanceCount, tileA_I_Duck);
        _tilesA_L.initialise(poolInstanceCount, tileA_L);
        _tilesA_T.initialise(poolInstanceCount, tileA_T);
        yield return new WaitForEndOfFrame();

        _tilesB_I = new StaticModel_Pool();
        _tilesB_I_Half = new StaticModel_Pool();
        _tilesB_I_Half_Front = new StaticModel_Pool();
        _tilesB_I_Half_Rear = new StaticModel_Pool();
        _tilesB_I_Half_Both = new StaticModel_Pool();
        _tilesB_I_Half_Wide = new StaticModel_Pool();
        _tilesB_I_Broken = new StaticModel_Pool();
        _tilesB_I_Jump = new StaticModel_Pool();
        _tilesB_I_JumpDuck = new StaticModel_Pool();
        _tilesB_I_Duck = new StaticModel_Pool();
        _tilesB_L = new StaticModel_Pool();
        _tilesB_T = new StaticModel_Pool();
        yield return new WaitForEndOfFrame();

        _tilesB_I.initialise(poolInstanceCount_I, tileB_I);
        _tilesB_I_Half.initialise(poolInstanceCount, tileB_I_Half);
        _tilesB_I_Half_Front.initialise(poolInstanceCount, tileB_I_Half_Front);
        _tilesB_I_Half_Rear.initialise(poolInstanceCount, tileB_I_Half_Rear);
        _tilesB_I_Half_Both.initialise(poolInstanceCount, tileB_I_Half_Both);
        _tilesB_I_Half_Wide.initialise(poolInstanceCount, tileB_I_Half_Wide);
        _tilesB_I_Broken.initialise(poolInstanceCount, tileB_I_Broken);
        _tilesB_I_Jump.initialise(poolInstanceCount, tileB_I_Jump);
        _tilesB_I_JumpDuck.initialise(poolInstanceCount, tileB_I_JumpDuck);
        _tilesB_I_Duck.initialise(poolInstanceCount, tileB_I_Duck);
        _tilesB_L.initialise(poolInstanceCount, tileB_L);
        _tilesB_T.initialise(poolInstanceCount, tileB_T);
        yield return new WaitForEndOfFrame();

        if (decoArch != null)
        {
            _decoArches = new StaticModel_Pool();
            _decoArches.initialise(poolInstanceCount, decoArch);
        }
        yield return new WaitForEndOfFrame();

        _decoObjects = new List<StaticModel_Pool>();
        for (int i = 0; i < decoObject.Count; i++)
        {
            StaticModel_Pool pool = new StaticModel_Pool();
            pool.initialise(poolInstanceCount, decoObject[i]);
            _decoObjects.Add(pool);
        }
        yield return new WaitForEndOfFrame();
        
        // The flag is set before control passes on, so finishThemeChange already sees the theme as
        // ready.
        _themeReady = true;

        // This coroutine is started on this component, so Unity stops it if this object is
        // disabled or destroyed.
        StartCoroutine(roadController.finishThemeChange());
    }

    /// <summary>
    /// Destroys the pools one group per frame and nulls each field. The interior check tests the
    /// prefab, matching the test used at creation, while the arch check below tests the pool
    /// itself.
    /// </summary>
    IEnumerator deletePoolsAsync()
    {
        _tile_opening.destroy();
        _tile_opening = null;
        yield return new WaitForEndOfFrame();

        _tilesSwitch.destroy();
        _tilesSwitch = null;
        yield return new WaitForEndOfFrame();
        
        _tilesTunnel.destroy();
        _tilesTunnel = null;
        yield return new WaitForEndOfFrame();

        Debug.Log ("deleting interior");
        if ( tileTunnelInterior != null )
        {
            _tilesTunnel_Interior.destroy();
            _tilesTunnel_Interior = null;
            yield return new WaitForEndOfFrame();
        }

        _tilesA_I.destroy();
        _tilesA_I_Half.destroy();
        _tilesA_I_Half_Front.destroy();
        _tilesA_I_Half_Rear.destroy();
        _tilesA_I_Half_Both.destroy();
        _tilesA_I_Half_Wide.destroy();
        _tilesA_I_Broken.destroy();
        _tilesA_I_Jump.destroy();
        _tilesA_I_JumpDuck.destroy();
        _tilesA_I_Duck.destroy();
        _tilesA_L.destroy();
		_tilesA_T.destroy();

        _tilesA_I = null;
        _tilesA_I_Half = null;
        _tilesA_I_Half_Front = null;
        _tilesA_I_Half_Rear = null;
        _tilesA_I_Half_Both = null;
        _tilesA_I_Half_Wide = null;
        _tilesA_I_Broken = null;
        _tilesA_I_Jump = null;
        _tilesA_I_JumpDuck = null;
        _tilesA_I_Duck = null;
        _tilesA_L = null;
        _tilesA_T = null;

        yield return new WaitForEndOfFrame();

        _tilesB_I.destroy();
        _tilesB_I_Half.destroy();
        _tilesB_I_Half_Front.destroy();
        _tilesB_I_Half_Rear.destroy();
        _tilesB_I_Half_Both.destroy();
        _tilesB_I_Half_Wide.destroy();
        _tilesB_I_Broken.destroy();
        _tilesB_I_Jump.destroy();
        _tilesB_I_JumpDuck.destroy();
        _tilesB_I_Duck.destroy();
        _tilesB_L.destroy();
        _tilesB_T.destroy();

        _tilesB_I = null;
        _tilesB_I_Half = null;
        _tilesB_I_Half_Front = null;
        _tilesB_I_Half_Rear = null;
        _tilesB_I_Half_Both = null;
        _tilesB_I_Half_Wide = null;
        _tilesB_I_Broken = null;
        _tilesB_I_Jump = null;
        _tilesB_I_JumpDuck = null;
        _tilesB_I_Duck = null;
        _tilesB_L = null;
        _tilesB_T = null;

        yield return new WaitForEndOfFrame();

        Debug.Log ("deleting arch");
		if ( _decoArches != null )
		{
			_decoArches.destroy();
			_decoArches = null;
		}

        // Loops over the prefab list's count, which equals the pool list's length because one pool
        // was made per prefab.
        for ( int i = 0; i < decoObject.Count; i++ )
        {
            _decoObjects[i].destroy();
            _decoObjects[i] = null;
        }
        // From here on getPool and the accessors return null until createPools runs again.
        _decoObjects = null;
		yield return new WaitForEndOfFrame();
    }
}
