/*
 * Maps each coin id to the set of related coin ids read from the coin-relation table, whose rows
 * are grouped by coin_id. The map is rebuilt whenever ListDic is assigned and after each list
 * load. checkHaveItem uses the map to decide whether a purchase target is already covered by held
 * coins. A target counts as covered if it is held directly, reachable through the relations of a
 * held coin, or made up entirely of held coins.
 */
using System.Collections;
using System.Collections.Generic;

public class csCoinRelationParser : csXmlParserBase {

	// ***************************************
	// CONSTANT
	// ***************************************
	public const string kKEY_COIN_ID          = "coin_id";
	public const string kKEY_COIN_RELATION_ID = "other_coin_id";

	// ***************************************
	// MEMBER
	// ***************************************
	private Hashtable _hashRelation = new Hashtable();

	// ***************************************
	// PROPERTY
	// ***************************************
	public Dictionary<string, List<Dictionary<string, string>>> ListDic {
		get { return _listDic; }
		set {
			_listDic = value;
			refreshList();
		}
	}

	// ***************************************
	// FUNCTION
	// ***************************************
	protected override bool isList() {
		return true;
	}

	protected override string getXmlFileName() {
		return "XML/t_coins_relation";
	}

	protected override string listKey() {
		return kKEY_COIN_ID;
	}

	/// <summary>
	/// Clears and refills the map from _listDic, which must be non-null. Rows sharing a coin_id
	/// merge into one CoinRelationInfo, and a repeated other_coin_id is stored only once.
	/// </summary>
	private void refreshList()
	{
		_hashRelation.Clear();

		foreach( string key in _listDic.Keys )
		{
			List<Dictionary<string, string>> list = _listDic[ key ];
			foreach( Dictionary<string, string> dic in list )
			{
				string coinId         = dic[ kKEY_COIN_ID ];
				string coinRelationId = dic[ kKEY_COIN_RELATION_ID ];

				if( _hashRelation.ContainsKey( coinId ) )
				{
					(_hashRelation[ coinId ] as CoinRelationInfo).addRelationCoinId( coinRelationId );
				}
				else
				{
					CoinRelationInfo info = new CoinRelationInfo( coinId );
					info.addRelationCoinId( coinRelationId );
					_hashRelation.Add( coinId, info );
				}
			}
		}
	}

	public bool checkHaveItem( HashSet<string> hashHaveCoinId, string buyCoinId )
	{
		bool ret = false;

		//暫定対応：追加したコイン管理ＩＤはチェックで通るようにする。追加したコイン管理IDチェック
		if ( buyCoinId.Length == 6) {
			buyCoinId = buyCoinId.Substring(0,2) + "00" + buyCoinId.Substring(4,2);
		}
		//景品で取得したコイン一致チェック
		if( hashHaveCoinId.Contains( buyCoinId ) )
		{
			ret = true;
		}
		//DCheck一致等チェック
		if( !ret )
		{
			foreach( string haveCoinId in hashHaveCoinId )
			{
				if( checkHaveItem( haveCoinId, buyCoinId ) )
				{
					ret = true;
					break;
				}
			}
		}
		//景品で取得したコインが購入対象となるコイン群で、全て取得しているかチェック
		if( !ret )
		{
			ret |= checkHaveItemChilds( hashHaveCoinId, buyCoinId );
		}
		return ret;
	}

	/// <summary>
	/// True when buyCoinId is held, or when it has a relation entry and each related coin is either
	/// held or passes this check itself. For example, A relates to B and C, and only B is held. If
	/// C has no entry, C fails, so A fails.
	/// </summary>
	private bool checkHaveItemChilds( HashSet<string> hashHaveCoinId, string buyCoinId )
	{
		if( hashHaveCoinId.Contains( buyCoinId ) )
		{
			return true;
		}

		bool ret = true;

		CoinRelationInfo info = _hashRelation[ buyCoinId ] as CoinRelationInfo;
		if( info != null )
		{
			foreach( string coinId in info.HashCoinId )
			{
				if( !hashHaveCoinId.Contains( coinId ) )
				{
					if( !checkHaveItemChilds( hashHaveCoinId, coinId ) )
					{
						ret = false;
						break;
					}
				}
			}
		}
		else
		{
			ret = false;
		}

		return ret;
	}

	/// <summary>
	/// True when the ids match. Otherwise, when haveCoinId has an entry, it recurses into each
	/// related coin and then checks whether buyCoinId is a direct relation. The outer loop runs
	/// this same check once per map key, so the outcome depends only on haveCoinId. With an empty
	/// map the result is false unless the ids match.
	/// </summary>
	private bool checkHaveItem( string haveCoinId, string buyCoinId )
	{
		if( haveCoinId.Equals( buyCoinId ) )
		{
			return true;
		}

		bool ret = false;

		foreach( string key in _hashRelation.Keys )
		{
			if( _hashRelation.ContainsKey( haveCoinId ) )
			{
				CoinRelationInfo info = _hashRelation[ haveCoinId ] as CoinRelationInfo;

				foreach( string coinId in info.HashCoinId )
				{
					if( checkHaveItem( coinId, buyCoinId ) )
					{
						ret = true;
						break;
					}
				}

				if( !ret )
				{
					ret |= info.IsContainRelations( buyCoinId );
				}
			}
		}

		return ret;
	}

	/// <summary>
	/// Runs the base handler first, so the rebuild reads whatever that handler left in _listDic.
	/// </summary>
	protected override void evFinishedLoadList( Dictionary<string, List<Dictionary<string, string>>> dic )
	{
		base.evFinishedLoadList(dic);
		refreshList();
	}

	/// <summary>
	/// Holds one coin id and the set of coin ids related to it; duplicate additions are absorbed by
	/// the HashSet.
	/// </summary>
	public class CoinRelationInfo
	{
		private string _coinId;
		private HashSet<string> _hashCoinId = new HashSet<string>();

		public CoinRelationInfo( string coinId )
		{
			_coinId = coinId;
		}

		public string CoinId
		{
			get { return _coinId; }
		}

		public HashSet<string> HashCoinId
		{
			get { return _hashCoinId; }
		}

		public bool IsContainRelations( string coinId )
		{
			return _hashCoinId.Contains( coinId );
		}

		public void addRelationCoinId( string coinId )
		{
			_hashCoinId.Add( coinId );
		}
	}
}
