// The game server stand-in's state per user (written for this project; see GameServer.cs): what the
// requests change and the replies read back. In memory, saved to the host's state file at Stop.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

public sealed partial class GameServer
{
	sealed partial class User
	{
		public const int MaxHp = 5;
		static readonly TimeSpan HpEvery = TimeSpan.FromMinutes(30);

		public string Id, FirstName = "", LastName = "", FavoCharNo = "0", PushStatus = "1", LastPurchaseDate = "";
		public int FreeCoin, ChargeCoin, ShareCount, MovieRewards;
		public bool TutorialDone, NameRegistered;
		public string LoginGachaDay = "", Age = "";
		public int LoginDraws;
		/// <summary>The money title's story status (sce_status: CE on a route, DD at a dobon point, GM after a good main end).</summary>
		public string SceStatus = "";
		public readonly Dictionary<string, int> Items = new Dictionary<string, int>(), Packages = new Dictionary<string, int>();
		public readonly HashSet<string> NonConsumables = new HashSet<string>();
		public int StardustTicket, DoubtChain;
		public readonly HashSet<string> UsedSerials = new HashSet<string>();
		/// <summary>Story doubts answered: "scene|choice_local_id" -> answered right.</summary>
		public readonly Dictionary<string, bool> DoubtAnswers = new Dictionary<string, bool>();
		/// <summary>The next scene to play, and the scenes read.</summary>
		public string Scene;
		public readonly HashSet<string> Read = new HashSet<string>();
		public readonly Dictionary<string, int> PlayCount = new Dictionary<string, int>();
		public readonly List<string[]> Sioris = new List<string[]>();
		public readonly HashSet<string> ReceivedMissions = new HashSet<string>(), AnnouncedMissions = new HashSet<string>();
		public readonly HashSet<string> ReceivedNotices = new HashSet<string>();
		/// <summary>The map's offers made (pop_kind: SNS, REVIEW), once each.</summary>
		public readonly HashSet<string> Offers = new HashSet<string>();
		public readonly List<string[]> CoinRecords = new List<string[]>();

		[JsonInclude] int _hp = MaxHp;
		[JsonInclude] DateTime _nextHp;

		public int Hp { get { Recover(); return _hp; } }
		/// <summary>Next recovery and full recovery times, "0" when HP is full.</summary>
		public string NextHpTime { get { return Hp >= MaxHp ? "0" : Time(_nextHp); } }
		public string FullHpTime { get { return Hp >= MaxHp ? "0" : Time(_nextHp + TimeSpan.FromTicks(HpEvery.Ticks * (MaxHp - _hp - 1))); } }

		public void AddHp(int n)
		{
			Recover();
			if (_hp >= MaxHp && _hp + n < MaxHp)
				_nextHp = DateTime.Now + HpEvery;
			_hp += n;
		}

		void Recover()
		{
			for (; _hp < MaxHp && DateTime.Now >= _nextHp; _nextHp += HpEvery)
				_hp++;
		}

		/// <summary>Spends free coins first, then charged ones (no record: a spend is no lot); false when there are not enough.</summary>
		public bool Spend(int coins)
		{
			if (FreeCoin + ChargeCoin < coins)
				return false;
			int free = Math.Min(FreeCoin, coins);
			FreeCoin -= free;
			ChargeCoin -= coins - free;
			return true;
		}

		/// <summary>Free coins got, recorded as a lot (the coin history lists the lots got; free coins do not expire).</summary>
		public void Gain(int coins)
		{
			FreeCoin += coins;
			if (coins > 0)
				CoinRecords.Add(new[] { coins.ToString(), Time(DateTime.Now), "" });
		}

		public void AddItem(string itemId, int cnt)
		{
			int held;
			Items.TryGetValue(itemId, out held);
			Items[itemId] = held + cnt;
		}

		public static string Time(DateTime t)
		{
			return t.ToString(DateFormat, CultureInfo.InvariantCulture);
		}
	}

	/// <summary>The users, kept in the state file across runs when the host gives one.</summary>
	sealed class State
	{
		public readonly Dictionary<string, User> Users = new Dictionary<string, User>();
		public readonly Dictionary<string, string> UuidToUser = new Dictionary<string, string>();
		/// <summary>Move-device code (user id + 666666666, as UserInfo makes it) -> (user id, encrypted pass).</summary>
		public readonly Dictionary<string, string[]> MoveCodes = new Dictionary<string, string[]>();
		public long LastUserId = 100000;
	}

	static readonly JsonSerializerOptions StateJson = new JsonSerializerOptions { IncludeFields = true, PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate };
	State _state = new State();
	string _stateFile;
	Dictionary<string, User> _users { get { return _state.Users; } }
	Dictionary<string, string> _uuidToUser { get { return _state.UuidToUser; } }
	Dictionary<string, string[]> _moveCodes { get { return _state.MoveCodes; } }

	/// <summary>The user of a request: by its user_id (made anew when unknown, e.g. after a restart), else by its device uuid, else a new one.</summary>
	User UserOf(string userId, string uuid)
	{
		User user;
		if (userId.Length == 0 && !_uuidToUser.TryGetValue(uuid, out userId))
			userId = (++_state.LastUserId).ToString();
		if (!_users.TryGetValue(userId, out user))
		{
			user = new User { Id = userId, Scene = _scenes.Count > 0 ? _scenes[0].Id : "" };
			user.Gain(100);	// a new user's coins
			_users[userId] = user;
		}
		if (uuid.Length > 0)
			_uuidToUser[uuid] = userId;
		return user;
	}
}
