/*
 * Persistent singleton that builds and caches per-stage backgrounds, eggs and monster sprite
 * collections, plus pools of 16 text labels and particle effects. The first access to Instance
 * instantiates the "Object Pooling" resource. Its Awake then registers the instance, keeps it
 * across scene loads and fills the caches for the current stage and weapon level. The per-stage
 * caches are dictionaries keyed by stage id, which the Get methods fill on first request. The
 * effect pools are arrays filled in Awake, and LoadWeaponFx rebuilds the weapon pool for a new
 * level. Cloned objects are marked DontDestroyOnLoad, and the Hide methods deactivate them,
 * putting egg halves back first.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class ObjectPooling : MonoBehaviour {

	[Header ("Stage background")]
	public GameObject[] stage_background_prefabs ; 
	[Header ("Egg")]
	public GameObject[] egg_prefabs ; 
	[Header ("Egg touch FX")]
	public tk2dTextMesh hit_fx_label_prefab ;
	public GameObject[] weapon_fx_prefabs ;
	public tk2dTextMesh weapon_fx_label_prefab ;
	public GameObject coin_fx_prefab ;
	public tk2dTextMesh coin_fx_label_prefab ;
	/// <summary>
	/// The number of objects created in each effect and label pool.
	/// </summary>
	public const int fx_pool_size = 16 ; 
	[Header ("Sell Label")]
	public tk2dTextMesh sell_fx_label_prefab ;

	/// <summary>
	/// Assigned in Awake and cleared in OnDestroy.
	/// </summary>
	private static ObjectPooling _instance ;
	public static ObjectPooling Instance {
		get {
			if ( _instance == null ) {
				// CreateInstance does not store the new object itself; the getter relies on the
				// instantiated prefab's Awake setting _instance before it returns.
				CreateInstance () ;
			}
			return _instance ; 
		}
	}
	public static void CreateInstance () {
		if( _instance == null ) {
			// The null check means a second call does not create a second copy while an instance
			// exists.
			Instantiate( Resources.Load( "Object Pooling" ) ) ;
		}
	}

	private Dictionary< int, GameObject > stage_background_dic = new Dictionary< int, GameObject > () ; 
	private Dictionary< int, GameObject > egg_dic = new Dictionary< int, GameObject > () ; 
	/// <summary>
	/// The egg halves' starting world positions are kept per stage so that HideEggAll can restore
	/// them.
	/// </summary>
	private Dictionary< int, Vector3 > egg_left_origin_position_dic = new Dictionary< int, Vector3 > () ; 
	private Dictionary< int, Vector3 > egg_right_origin_position_dic = new Dictionary< int, Vector3 > () ; 
	private Dictionary< int, tk2dSpriteCollectionData > monster_sprite_collection_dic = new Dictionary< int, tk2dSpriteCollectionData > () ; 
	private tk2dTextMesh[] hit_fx_label_pool = new tk2dTextMesh[fx_pool_size] ; 
	private ParticleSystem[] weapon_fx_pool = new ParticleSystem[fx_pool_size] ;
	private tk2dTextMesh[] weapon_fx_label_pool = new tk2dTextMesh[fx_pool_size] ; 
	private ParticleSystem[] coin_fx_pool = new ParticleSystem[fx_pool_size] ;
	private tk2dTextMesh[] coin_fx_label_pool = new tk2dTextMesh[fx_pool_size] ; 
	private tk2dTextMesh[] sell_fx_label_pool = new tk2dTextMesh[fx_pool_size] ;

	void Awake () {
		_instance = this ;
		DontDestroyOnLoad( this.gameObject ) ; 
		// The stage id comes from saved data and defaults to 1.
		int stage_id = Stage.CurrentStageId ;
		LoadStageBackground( stage_id ) ; 
		LoadEgg( stage_id ) ; 
		LoadMonsterSpriteCollection( stage_id ) ; 
		LoadHitFxLabels () ; 
		LoadWeaponFxLabels () ;
		LoadCoinFxLabels () ;
		LoadWeaponFx ( DB.WeaponLevel ) ;
		LoadCoinFx () ; 
		LoadSellFxLabels () ; 
	}
	void OnDestroy () {
		_instance = null ; 
	}

#region BACKGROUND
	public void LoadStageBackground ( int stage_id ) {
		if ( ! stage_background_dic.ContainsKey( stage_id ) ) {
			// Stage ids start at 1, so stage 1 uses stage_background_prefabs[0]. The clone is
			// stored hidden, and callers activate it.
			stage_background_dic[ stage_id ] = stage_background_prefabs[ stage_id - 1 ].CloneWithTransform() ;
			stage_background_dic[ stage_id ].SetActive( false ) ; 
			DontDestroyOnLoad( stage_background_dic[ stage_id ] ) ;
		}
	}
	public GameObject GetStageBackground ( int stage_id ) {
		if ( ! stage_background_dic.ContainsKey( stage_id ) ) {
			LoadStageBackground( stage_id ) ; 
		}
		return stage_background_dic[ stage_id ] ; 
	}
	public void HideStageBackgroundAll () {
		foreach( KeyValuePair<int, GameObject> pair in stage_background_dic ) {
			if ( pair.Value != null ) {
				pair.Value.SetActive( false ) ;
			}
		}
	}
#endregion 

#region EGG
	public void LoadEgg ( int stage_id ) {
		if ( ! egg_dic.ContainsKey( stage_id ) ) {
			egg_dic[ stage_id ] = egg_prefabs[ stage_id - 1 ].CloneWithTransform() ;
			// The egg prefab must have children named "egg_left" and "egg_right", or Find returns
			// null and reading the position throws.
			Vector3 egg_left_origin_position = egg_dic[ stage_id ].transform.Find( "egg_left" ).position ;
			Vector3 egg_right_origin_position = egg_dic[ stage_id ].transform.Find( "egg_right" ).position ;
			egg_left_origin_position_dic[ stage_id ] = egg_left_origin_position ; 
			egg_right_origin_position_dic[ stage_id ] = egg_right_origin_position ; 
			egg_dic[ stage_id ].SetActive( false ) ;
			DontDestroyOnLoad( egg_dic[ stage_id ] ) ;
		}
	}
	public GameObject GetEgg ( int stage_id ) {
		if ( ! egg_dic.ContainsKey( stage_id ) ) {
			LoadEgg( stage_id ) ; 
		}
		return egg_dic[ stage_id ] ; 
	}
	public void HideEggAll () {
		foreach( KeyValuePair<int, GameObject> pair in egg_dic ) {
			if ( pair.Value != null ) {
				int stage_id = pair.Key ;
				GameObject egg = pair.Value ; 
				// Both halves return to the positions recorded at load, undoing any movement
				// during play, before the egg is hidden.
				egg.transform.Find( "egg_left" ).transform.position = egg_left_origin_position_dic[stage_id]; 
				egg.transform.Find( "egg_right" ).transform.position = egg_right_origin_position_dic[stage_id]; 
				egg.SetActive( false ) ;
			}
		}
	}
#endregion 

#region MONSTER
	public void LoadMonsterSpriteCollection ( int stage_id ) {
		if ( ! monster_sprite_collection_dic.ContainsKey( stage_id ) ) {
			// Stage 3 loads the tk2d resource named "Monster3SpriteCollection".
			string monster_colletion_name = string.Format( "Monster{0}SpriteCollection", stage_id ) ; 
			monster_sprite_collection_dic[ stage_id ] = tk2dSystem.LoadResourceByName<tk2dSpriteCollectionData>( monster_colletion_name ) ;
			DontDestroyOnLoad( monster_sprite_collection_dic[ stage_id ] ) ;
		}
	}
	public tk2dSpriteCollectionData GetMonsterSpriteCollection ( int stage_id ) {
		if ( ! monster_sprite_collection_dic.ContainsKey( stage_id ) ) {
			LoadMonsterSpriteCollection( stage_id ) ; 
		}
		return monster_sprite_collection_dic[ stage_id ] ;
	}
#endregion 

#region HIT
	public void LoadHitFxLabels () {
		for ( int i = 0 ; i < fx_pool_size ; i ++ ) {
			// Each of the 16 slots gets its own clone of the prefab's GameObject, and the pool
			// keeps that clone's tk2dTextMesh.
			hit_fx_label_pool[i] = hit_fx_label_prefab.gameObject.CloneWithTransform().GetComponent<tk2dTextMesh>() ;
			DontDestroyOnLoad( hit_fx_label_pool[i].gameObject ) ;
		}
	}
	public void LoadWeaponFxLabels () {
		for ( int i = 0 ; i < fx_pool_size ; i ++ ) {
			weapon_fx_label_pool[i] = weapon_fx_label_prefab.gameObject.CloneWithTransform().GetComponent<tk2dTextMesh>() ;
			DontDestroyOnLoad( weapon_fx_label_pool[i].gameObject ) ;
		}
	}
	public void LoadCoinFxLabels () {
		for ( int i = 0 ; i < fx_pool_size ; i ++ ) {
			coin_fx_label_pool[i] = coin_fx_label_prefab.gameObject.CloneWithTransform().GetComponent<tk2dTextMesh>() ;
			DontDestroyOnLoad( coin_fx_label_pool[i].gameObject ) ;
		}
	}
#endregion 

#region WEAPON
	public void LoadWeaponFx ( int weapon_level ) {
		// Old effects are destroyed before the slots are replaced with ones for the new level.
		for ( int i = 0 ; i < fx_pool_size ; i ++ ) {
			if ( weapon_fx_pool[ i ] != null ) {
				// Destroy takes effect at the end of the frame, so the old effects still exist for
				// the rest of the current frame.
				Destroy( weapon_fx_pool[ i ].gameObject ) ;
			}
		}
		for ( int i = 0 ; i < fx_pool_size ; i ++ ) {
			// Weapon levels start at 1, so level 2 uses weapon_fx_prefabs[1]; each copy is spawned
			// at the fixed position (100, 100, -3).
			GameObject weapon_fx = Instantiate( weapon_fx_prefabs[ weapon_level - 1 ], new Vector3( 100, 100, -3 ), Quaternion.identity ) as GameObject ;
			weapon_fx_pool[i] = weapon_fx.GetComponent<ParticleSystem>() ;
			DontDestroyOnLoad( weapon_fx_pool[i].gameObject ) ;
		}
	}
	public void LoadCoinFx () {
		for ( int i = 0 ; i < fx_pool_size ; i ++ ) {
			GameObject coin_fx = Instantiate( coin_fx_prefab, new Vector3( 100, 100, -3 ), Quaternion.identity ) as GameObject ;
			coin_fx_pool[i] = coin_fx.GetComponent<ParticleSystem>() ;
			DontDestroyOnLoad( coin_fx_pool[i].gameObject ) ;
		}
	}
#endregion

	/// <summary>
	/// Returns the pool array itself, so callers share and reuse the same 16 labels.
	/// </summary>
	public tk2dTextMesh[] GetHitFxLabels () {
		if ( hit_fx_label_pool == null ) {
			LoadHitFxLabels() ; 
		}
		return hit_fx_label_pool ; 
	}
	public tk2dTextMesh[] GetWeaponFxLabels () {
		if ( weapon_fx_label_pool == null ) {
			LoadWeaponFxLabels() ; 
		}
		return weapon_fx_label_pool ; 
	}
	public tk2dTextMesh[] GetCoinFxLabels () {
		if ( coin_fx_label_pool == null ) {
			LoadCoinFxLabels() ; 
		}
		return coin_fx_label_pool ; 
	}
	public ParticleSystem[] GetWeaponFx () {
		if ( weapon_fx_pool == null ) {
			LoadWeaponFx( DB.WeaponLevel ) ; 
		}
		return weapon_fx_pool ; 
	}
	public ParticleSystem[] GetCoinFx () {
		if ( coin_fx_pool == null ) {
			LoadCoinFx() ; 
		}
		return coin_fx_pool ; 
	}

#region SELL
	public void LoadSellFxLabels () {
		for ( int i = 0 ; i < fx_pool_size ; i ++ ) {
			sell_fx_label_pool[i] = sell_fx_label_prefab.gameObject.CloneWithTransform().GetComponent<tk2dTextMesh>() ;
			DontDestroyOnLoad( sell_fx_label_pool[i].gameObject ) ;
		}
	}
	public tk2dTextMesh[] GetSellFxLabels () {
		if ( sell_fx_label_pool == null ) {
			LoadSellFxLabels() ; 
		}
		return sell_fx_label_pool ; 
	}
	public void HideSellFxLabelAll () {
		// Hides every filled sell-label slot so the labels are free to be used again.
		for ( int i = 0 ; i < fx_pool_size ; i ++ ) {
			if ( sell_fx_label_pool[ i ] != null ) {
				sell_fx_label_pool[i].gameObject.SetActive( false ) ;
			}
		}
	}
#endregion 

}
