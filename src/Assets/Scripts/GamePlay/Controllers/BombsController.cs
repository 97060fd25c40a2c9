/*
 * Keeps one object pool of bomb prefabs per road-cell shape, and hands out or takes back pooled
 * instances by cell type. Other code reaches the single live component through GetInstance, which
 * Awake sets. The pools are built only in Start, so each pool property is null until then. Both
 * fetchTile and releasebombs resolve their pool through getPool, where left and right variants of
 * a half-tile shape share one pool.
 */
using UnityEngine;

public class BombsController : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake; if several of these components wake, the last one to do so wins.
	/// </summary>
	private static BombsController _instance;
	
	/// <summary>
	/// Size given to every pool in createPools; all thirteen pools get the same count.
	/// </summary>
	public int poolInstanceCount;
	
	/// <summary>
	/// Inspector-assigned prefabs; each is handed to exactly one pool's initialise call in
	/// createPools.
	/// </summary>
	public GameObject bombTile_Switch;
	public GameObject bombTile_I;
    public GameObject bombTile_I_Half;
    public GameObject bombTile_I_Half_Front;
	public GameObject bombTile_I_Half_Rear;
	public GameObject bombTile_I_Half_Both;
	public GameObject bombTile_I_Half_Wide;
	public GameObject bombTile_I_Broken;
    public GameObject bombTile_I_Jump;
    public GameObject bombTile_I_JumpDuck;
    public GameObject bombTile_I_Duck;
	public GameObject bombTile_L;
	public GameObject bombTile_T;
  
	/// <summary>
	/// Each backing field stays null until createPools runs; the getter-only properties expose them
	/// without allowing replacement from outside.
	/// </summary>
	private StaticModel_Pool _bombTiles_Switch;
    public StaticModel_Pool bombTiles_Switch
    {
        get { return _bombTiles_Switch; }
    }
	
	private StaticModel_Pool _bombTiles_I;
    public StaticModel_Pool bombTiles_I
    {
        get { return _bombTiles_I; }
    }
	
	private StaticModel_Pool _bombTiles_I_Half;
    public StaticModel_Pool bombTiles_I_Half
    {
        get { return _bombTiles_I_Half; }
    }
	
	private StaticModel_Pool _bombTiles_I_Half_Front;
    public StaticModel_Pool bombTiles_I_Half_Front
    {
        get { return _bombTiles_I_Half_Front; }
    }
	
	private StaticModel_Pool _bombTiles_I_Half_Rear;
    public StaticModel_Pool bombTiles_I_Half_Rear
    {
        get { return _bombTiles_I_Half_Rear; }
    }
	
	private StaticModel_Pool _bombTiles_I_Half_Both;
    public StaticModel_Pool bombTiles_I_Half_Both
    {
        get { return _bombTiles_I_Half_Both; }
    }
	
	private StaticModel_Pool _bombTiles_I_Half_Wide;
    public StaticModel_Pool bombTiles_I_Half_Wide
    {
        get { return _bombTiles_I_Half_Wide; }
    }
	
	private StaticModel_Pool _bombTiles_I_Broken;
    public StaticModel_Pool bombTiles_I_Broken
    {
        get { return _bombTiles_I_Broken; }
    }
    
    private StaticModel_Pool _bombTiles_I_Jump;
    public StaticModel_Pool bombTiles_I_Jump
    {
        get { return _bombTiles_I_Jump; }
    }
    
    private StaticModel_Pool _bombTiles_I_JumpDuck;
    public StaticModel_Pool bombTiles_I_JumpDuck
    {
        get { return _bombTiles_I_JumpDuck; }
    }
    
    private StaticModel_Pool _bombTiles_I_Duck;
    public StaticModel_Pool bombTiles_I_Duck
    {
        get { return _bombTiles_I_Duck; }
    }
	
	private StaticModel_Pool _bombTiles_L;
    public StaticModel_Pool bombTiles_L
    {
        get { return _bombTiles_L; }
    }
	
	private StaticModel_Pool _bombTiles_T;
    public StaticModel_Pool bombTiles_T
    {
        get { return _bombTiles_T; }
    }

    /// <summary>
    /// When nothing has woken yet, this logs an error but still returns null, so the caller gets no
    /// exception here.
    /// </summary>
    public static BombsController GetInstance()
    {
        if (_instance == null)
        {
            Debug.LogError("BombsController uninitialized");
        }
        return _instance;
    }

	/// <summary>
	/// Assigning the instance in Awake lets other components call GetInstance from their own Start.
	/// </summary>
	void Awake()
	{
		_instance = this;
	}
	
	/// <summary>
	/// Pools are built here rather than in Awake, so a fetch made from another component's Awake
	/// would find null pools.
	/// </summary>
	void Start () 
	{            
        createPools();
	}
    
    void Update () 
    {
		
	}
    

    public void attachbombsToCell(RoadCell cell){
    }

    /// <summary>
    /// Picks the pool from cell.type, then scans that pool's items linearly for the one whose
    /// prefabInstance is the cell's bombObject; the match is by reference.
    /// </summary>
    public void releasebombs(RoadCell cell){
        StaticModel_Pool pool = getPool(cell.type);
        
        IPoolItem item = pool.items.Find(delegate(IPoolItem i){
            return i.prefabInstance == cell.bombObject;
        });
        // When no pooled item matches, nothing is released and no error is raised.
        if(item != null){
            pool.release(item);
        }
    }

    /// <summary>
    /// Calling this again replaces every pool with a fresh one and drops the references to the old
    /// pools and the items they handed out.
    /// </summary>
    public void createPools(){
        _bombTiles_Switch = new StaticModel_Pool();
        _bombTiles_Switch.initialise(poolInstanceCount, bombTile_Switch);

        _bombTiles_I = new StaticModel_Pool();
        _bombTiles_I.initialise(poolInstanceCount, bombTile_I);

        _bombTiles_I_Half = new StaticModel_Pool();
        _bombTiles_I_Half.initialise(poolInstanceCount, bombTile_I_Half);
        
        _bombTiles_I_Half_Front = new StaticModel_Pool();
        _bombTiles_I_Half_Front.initialise(poolInstanceCount, bombTile_I_Half_Front);
        
        _bombTiles_I_Half_Rear = new StaticModel_Pool();
        _bombTiles_I_Half_Rear.initialise(poolInstanceCount, bombTile_I_Half_Rear);


        _bombTiles_I_Half_Both = new StaticModel_Pool();
        _bombTiles_I_Half_Both.initialise(poolInstanceCount, bombTile_I_Half_Both);
        
        _bombTiles_I_Half_Wide = new StaticModel_Pool();
        _bombTiles_I_Half_Wide.initialise(poolInstanceCount, bombTile_I_Half_Wide);
        
        _bombTiles_I_Broken = new StaticModel_Pool();
        _bombTiles_I_Broken.initialise(poolInstanceCount, bombTile_I_Broken);

        _bombTiles_I_Jump = new StaticModel_Pool();
        _bombTiles_I_Jump.initialise(poolInstanceCount, bombTile_I_Jump);
        
        _bombTiles_I_JumpDuck = new StaticModel_Pool();
        _bombTiles_I_JumpDuck.initialise(poolInstanceCount, bombTile_I_JumpDuck);
        
        _bombTiles_I_Duck = new StaticModel_Pool();
        _bombTiles_I_Duck.initialise(poolInstanceCount, bombTile_I_Duck);
        
        _bombTiles_L = new StaticModel_Pool();
        _bombTiles_L.initialise(poolInstanceCount, bombTile_L);
        
        _bombTiles_T = new StaticModel_Pool();
        _bombTiles_T.initialise(poolInstanceCount, bombTile_T);
    }
	
	/// <summary>
	/// The pool's fetch result is cast to StaticModel_PoolItem; the cast throws if fetch returns
	/// any other IPoolItem type.
	/// </summary>
	public StaticModel_PoolItem fetchTile(RoadCell.cellType cellType){
		StaticModel_Pool pool = getPool(cellType);
		
		StaticModel_PoolItem tile = (StaticModel_PoolItem)(pool.fetch());
		return tile;
	}
	
	/// <summary>
	/// Maps a cell type to its pool. Mirrored pairs collapse: I_Tile_Half_L and I_Tile_Half_R both
	/// return bombTiles_I_Half. A bomb fetched for an _L cell can therefore be released through an
	/// _R cell of the same shape.
	/// </summary>
	private StaticModel_Pool getPool(RoadCell.cellType cellType){
		switch(cellType){
			case RoadCell.cellType.I_Tile_Switch:
                return bombTiles_Switch;
            case RoadCell.cellType.I_Tile:
                return bombTiles_I;
			case RoadCell.cellType.I_Tile_Half_L:
				return bombTiles_I_Half;
			case RoadCell.cellType.I_Tile_Half_R:
				return bombTiles_I_Half;
            case RoadCell.cellType.I_Tile_Half_Front_L:
                return bombTiles_I_Half_Front;
            case RoadCell.cellType.I_Tile_Half_Front_R:
                return bombTiles_I_Half_Front;
            case RoadCell.cellType.I_Tile_Half_Rear_L:
                return bombTiles_I_Half_Rear;
            case RoadCell.cellType.I_Tile_Half_Rear_R:
                return bombTiles_I_Half_Rear;
            case RoadCell.cellType.I_Tile_Half_Both_L:
                return bombTiles_I_Half_Both;
            case RoadCell.cellType.I_Tile_Half_Both_R:
                return bombTiles_I_Half_Both;
            case RoadCell.cellType.I_Tile_Half_Wide_L:
                return bombTiles_I_Half_Wide;
            case RoadCell.cellType.I_Tile_Half_Wide_R:
                return bombTiles_I_Half_Wide;
			case RoadCell.cellType.I_Tile_Broken:
				return bombTiles_I_Broken;
            case RoadCell.cellType.I_Tile_Jump:
                return bombTiles_I_Jump;
            case RoadCell.cellType.I_Tile_JumpDuck:
                return bombTiles_I_JumpDuck;
            case RoadCell.cellType.I_Tile_Duck:
                return bombTiles_I_Duck;
			case RoadCell.cellType.L_Tile:
                return bombTiles_L;
			case RoadCell.cellType.T_Tile:
                return bombTiles_T;
			// Types without a case give null, so fetchTile and releasebombs both dereference a
			// null pool for them.
			default:
			return null;
		}
	}
}
