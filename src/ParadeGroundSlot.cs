/*
 * Builds a grid of unit sprites for one troop type and shows a share of them in proportion to the
 * troop count over a total. Setting unitType destroys the old sprites. For a valid type it then
 * computes the grid positions and creates every sprite inactive under this transform. troopCount
 * and totalCount recompute displayCount, which turns on the first N sprites and turns off the
 * rest. SetSlot assigns the type first, so the sprites exist before the counts are applied.
 */
using UnityEngine;

public class ParadeGroundSlot : MonoBehaviour {

	/// <summary>
	/// 士兵种类
	/// </summary>
	[SerializeField]
	private TroopType _unitType = TroopType.invalid;

	/// <summary>
	/// 部队兵种数量(给parade ground传进来的数量)
	/// </summary>
	[SerializeField]
	private int _troopCount;

	/// <summary>
	/// 阵型总人数上限
	/// </summary>
	[SerializeField]
	private int _totalCount;

	/// <summary>
	/// 士兵显示数量
	/// </summary>
	[SerializeField]
	private int  _displayCount;


	/// <summary>
	/// 部队兵种数量
	/// </summary>
	private int _troopFormationCount;

	/// <summary>
	/// 兵种显示对象
	/// </summary>
	private GameObject[] _troopFormationGO;

	/// <summary>
	/// 兵种坐标
	/// </summary>
	private Vector3[] _troopFormationPos;

	/// <summary>
	/// 阵型行列数
	/// </summary>
	private Vector2 __troopFormation;

	public void SetSlot(TroopType inType, int inTroopCount, int inTroopTotalCount)
	{
		unitType = inType;
		totalCount = inTroopTotalCount;
		troopCount = inTroopCount;
	}

	public void Clear()
	{
		// troopCount is set first and recomputes the display with the old total. The total of 0
		// then forces displayCount to 0, and the invalid type destroys the sprites.
		troopCount = 0;
		totalCount = 0;
		unitType = TroopType.invalid;
	}

	/// <summary>
	/// Gets or sets the type of the unit.
	/// </summary>
	/// <value>The type of the unit.</value>
	public TroopType unitType
	{
		set
		{
			// Assigning the same type again keeps the existing sprites, so only the counts change
			// what is shown.
			if (_unitType != value)
			{
				_unitType = value;
				if (_unitType == TroopType.invalid)
				{
					_DestroySprites();
				}
				else
				{
					_CreateSprites();
				}
			}
		}
		get
		{
			return _unitType;
		}
	}

	/// <summary>
	/// Gets or sets the number of the troop.
	/// </summary>
	/// <value>The troop count.</value>
	public int troopCount
	{
		set
		{
			// Every assignment recomputes the display count, even when the value is unchanged.
			_troopCount = value;
			_ResetDisplayCount();
		}
		get
		{
			return _troopCount;
		}
	}

	public int totalCount
	{
		set
		{
			if (_totalCount != value)
			{
				_totalCount = value;
				_ResetDisplayCount();
			}
		}
		get
		{
			return _totalCount;
		}
	}

	/// <summary>
	/// Gets or sets the display count.
	/// </summary>
	/// <value>The display count.</value>
	public int displayCount
	{
		set
		{
			if (_displayCount != value)
			{
				// A request above the grid size is clamped, so at most every sprite is shown.
				if (value > _troopFormationCount)
				{
					_displayCount = _troopFormationCount;
				}
				else
				{
					_displayCount = value;
				}
				for (int i = _displayCount - 1; i >= 0; i--)
				{
					_troopFormationGO[i].SetActive(true);
				}
				for (int i = _displayCount; i < _troopFormationCount; i++)
				{
					_troopFormationGO[i].SetActive(false);
				}
			}
		}
		get
		{
			return _displayCount;
		}
	}

	/// <summary>
	/// Gets or sets the _troop formation.
	/// </summary>
	/// <value>The _troop formation.</value>
	private Vector2 _troopFormation
	{
		set
		{
			__troopFormation = value;
			// Example: a grid of (4, 2) gives 8 slots.
			_troopFormationCount = (int)(_troopFormation.x * _troopFormation.y);
			_troopFormationPos = new Vector3[_troopFormationCount];
			// dir_x is FORMATION_DIR_X scaled by 100/(2·columns). Slots step by 2·dir_x, and
			// left_top_pos starts (columns−1) half-steps back, which centres the grid. With 4
			// columns the offsets are −3, −1, 1 and 3 times dir_x.
			Vector3 dir_x = ParadeGroundConfig.FORMATION_DIR_X * 100.0f / (value.x * 2f);
			Vector3 dir_y = ParadeGroundConfig.FORMATION_DIR_Y * 100.0f / (value.y * 2f);
			Vector3 left_top_pos = -dir_x * (value.x - 1) - dir_y * (value.y - 1);
			for (int j = 0; j < (int)value.y; j++)
			{
				for (int i = 0; i < (int)value.x; i++)
				{
					_troopFormationPos[j * (int)value.x + i] = left_top_pos + dir_x * i * 2 + dir_y * j * 2;
					// For cavalry, odd columns shift by half a dir_x, which staggers them. This
					// reads unitType, so the type must be assigned before the grid is built, as
					// the unitType setter does.
					if (unitType == TroopType.class_cavalry)
					{
						if (i % 2 == 1)
						{
							_troopFormationPos[j * (int)value.x + i] += dir_x * 0.5f;
						}
					}
					// z runs from −count for index 0 up to −1 for the last slot.
					_troopFormationPos[j * (int)value.x + i].z = -_troopFormationCount + (j * (int)value.x + i);
				}
			}
		}
		get
		{
			return __troopFormation;
		}
	}

	/// <summary>
	/// Creates the sprites.
	/// </summary>
	private void _CreateSprites()
	{
		// Destroys any earlier sprites first, so a type change leaves none of the old ones behind.
		_DestroySprites();
		_troopFormation = _GetTroopFormationByType();
		_troopFormationGO = new GameObject[_troopFormationCount];
		Object display_model = _GetTroopModelByType();
		for (int i = 0; i < _troopFormationCount; i++)
		{
			_troopFormationGO[i] = Instantiate(display_model) as GameObject;
			_troopFormationGO[i].name = string.Format("{0}_{1}", unitType.ToString(), 100 + i);
			_troopFormationGO[i].transform.parent = transform;
			_troopFormationGO[i].transform.localPosition = _troopFormationPos[i];
			_troopFormationGO[i].transform.rotation = Quaternion.identity;

			_troopFormationGO[i].SetActive(false);
			SpriteRenderer spriteRenderer = _troopFormationGO[i].GetComponent<SpriteRenderer>();
			// sortingOrder is count − i, so slot 0 has the highest order and the last slot has
			// order 1.
			spriteRenderer.sortingOrder = _troopFormationCount - i;
		}

		// This is set directly, not through displayCount, because every new sprite is already
		// inactive. The next count change then turns sprites on.
		_displayCount = 0;
	}

	/// <summary>
	/// Destroys the sprites.
	/// </summary>
	private void _DestroySprites()
	{
		if (_troopFormationGO != null)
		{
			for (int i = 0; i < _troopFormationGO.Length; i++)
			{
				GameObject.Destroy(_troopFormationGO[i]);
			}
		}
		_troopFormationGO = null;
		_troopFormationCount = 0;
	}
	
	private void _ResetDisplayCount()
	{
		if (_totalCount == 0)
		{
			displayCount = 0;
		}
		else
		{
			
			// Example: 50 of 200 troops on a 20-slot grid gives 50/200·20 = 5, plus 1, so 6
			// sprites show. A full troop gives 21, which is clamped to 20. With 0 troops and a
			// nonzero total, one sprite still shows.
			displayCount = (int)(_troopCount / (float)_totalCount * _troopFormationCount) + 1;
		}
	}

	/// <summary>
	/// Infantry, ranged and artyclose share one grid. Any other type gives a zero grid, so no
	/// sprites are made.
	/// </summary>
	private Vector2 _GetTroopFormationByType()
	{
		switch (unitType)
		{
		case TroopType.class_infantry:
		case TroopType.class_ranged:
		case TroopType.class_artyclose:
			return ParadeGroundConfig.FORMATION_INFANTRY_RANGED_ARTYCLOSE_TROOPS;
		case TroopType.class_cavalry:
			return ParadeGroundConfig.FORMATION_CAVARLY_TROOPS;
		case TroopType.class_artyfar:
			return ParadeGroundConfig.FORMATION_ARTYFAR;
		default:
			return Vector2.zero;
		}
	}

	private Object _GetTroopModelByType()
	{
		switch (unitType)
		{
		case TroopType.class_infantry:
			return AssetManager.Instance.HandyLoad("Prefab/ParadeGround/InfantryParadeGround");
		case TroopType.class_ranged:
			return AssetManager.Instance.HandyLoad("Prefab/ParadeGround/Ranged");
		case TroopType.class_cavalry:
			return AssetManager.Instance.HandyLoad("Prefab/ParadeGround/Cavalry");
		case TroopType.class_artyclose:
			return AssetManager.Instance.HandyLoad("Prefab/ParadeGround/ArtyClose");
		case TroopType.class_artyfar:
			return AssetManager.Instance.HandyLoad("Prefab/ParadeGround/ArtyFar");
		default:
			return null;
		}
	}
}
