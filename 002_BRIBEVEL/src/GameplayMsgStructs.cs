/*
 * Defines the wire formats for gameplay messages sent over Unity networking. Each MessageBase
 * subclass writes its fields in a fixed order in Serialize and reads them back in the same order
 * in Deserialize, so a change to one side must be mirrored on the other. MatchEndedMessage is the
 * composite one: it writes EndMatchPlayerResult structs field by field and embeds prize and offer
 * messages, with the offers guarded by presence flags. PrepareMatchMessage accepts a payload that
 * stops before its trailing seed.
 */
using UnityEngine.Networking;

/// <summary>
/// Carries three feature toggles for a match, with the match id and access token sent alongside.
/// </summary>
public class GameplayFeaturesCheatMessage : MessageBase
{
	public string MatchId;
	public string AccessToken;

	public bool HandicappedReach;
	public bool PowerDump;
	public bool RawPlayerDeck;

	/// <summary>
	/// True when at least one of the three feature flags is set.
	/// </summary>
	public bool HasValidCheat()
	{
		return HandicappedReach || PowerDump || RawPlayerDeck;
	}

	/// <summary>
	/// The two strings come first, then the three flags in declaration order; Deserialize reads
	/// them back in exactly this sequence.
	/// </summary>
	public override void Serialize(NetworkWriter writer)
	{
		writer.Write(MatchId);
		writer.Write(AccessToken);
		writer.Write(HandicappedReach);
		writer.Write(PowerDump);
		writer.Write(RawPlayerDeck);
	}

	public override void Deserialize(NetworkReader reader)
	{
		MatchId = reader.ReadString();
		AccessToken = reader.ReadString();
		HandicappedReach = reader.ReadBoolean();
		PowerDump = reader.ReadBoolean();
		RawPlayerDeck = reader.ReadBoolean();
	}
}

public class GameplayErrorMessage : MessageBase
{
	public int Code;
	public string Message;

	public override void Serialize(NetworkWriter writer)
	{
		// Code is packed as an unsigned value and cast back on read, so negative codes survive: -1
		// becomes 4294967295 on the wire and -1 again after the int cast.
		writer.WritePackedUInt32((uint)Code);
		writer.Write(Message);
	}

	public override void Deserialize(NetworkReader reader)
	{
		Code = (int)reader.ReadPackedUInt32();
		Message = reader.ReadString();
	}
}

/// <summary>
/// Carries a match id and an access token; the spectator variant below carries only the match id.
/// </summary>
public class JoinMatchMessage : MessageBase
{
	public string MatchId;
	public string AccessToken;

	public override void Serialize(NetworkWriter writer)
	{
		writer.Write(MatchId);
		writer.Write(AccessToken);
	}

	public override void Deserialize(NetworkReader reader)
	{
		MatchId = reader.ReadString();
		AccessToken = reader.ReadString();
	}
}

public class JoinSpectatorMessage : MessageBase
{
	public string MatchId;

	public override void Serialize(NetworkWriter writer)
	{
		writer.Write(MatchId);
	}

	public override void Deserialize(NetworkReader reader)
	{
		MatchId = reader.ReadString();
	}
}

public class LeftMatchMessage : MessageBase
{
	public string PublicId;

	public override void Serialize(NetworkWriter writer)
	{
		writer.Write(PublicId);
	}

	public override void Deserialize(NetworkReader reader)
	{
		PublicId = reader.ReadString();
	}
}

public class ReplayMatchEndedMessage : MessageBase
{
	/// <summary>
	/// Teams and scores are sent as shorts, so each must fit in -32768..32767 to round-trip.
	/// </summary>
	public System.Collections.Generic.IDictionary<Team, int> scores;

	public ReplayMatchEndedMessage()
		: this(new System.Collections.Generic.Dictionary<Team, int>()) { }

	public ReplayMatchEndedMessage(System.Collections.Generic.IDictionary<Team, int> scores)
	{
		this.scores = scores;
	}

	public override void Serialize(NetworkWriter writer)
	{
		writer.Write((short)scores.Count);
		foreach (System.Collections.Generic.KeyValuePair<Team, int> kv in (System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<Team, int>>)scores)
		{
			// Each pair is written as two shorts, key then value, after the count.
			writer.Write((short)kv.Key);
			writer.Write((short)kv.Value);
		}
	}

	public override void Deserialize(NetworkReader reader)
	{
		// Deserialize replaces the dictionary rather than adding to the one the constructor
		// created.
		short scoresCount = reader.ReadInt16();
		scores = new System.Collections.Generic.Dictionary<Team, int>();
		for (int i = 0; i < scoresCount; i++)
		{
			Team key = (Team)reader.ReadInt16();
			int value = reader.ReadInt16();
			scores[key] = value;
		}
	}
}

/// <summary>
/// Not a MessageBase itself; MatchEndedMessage writes and reads these fields directly, in its own
/// order.
/// </summary>
public struct EndMatchPlayerResult
{
	public string PlayerId;
	public string PlayerName;

	public long TrophiesDiff;
	public long CoinsDiff;

	public long TrophiesAbsolute;
	public long CoinsAbsolute;

	public short Score;

	public string TourId;
	public EndMatchPrize Prize;
	public MatchEndOfferMessage Offer;
	public MatchEndArenaOfferMessage ArenaOffer;
	public bool Forfeited;

	public EndMatchPlayerResult(
		string playerId,
		string name,
		long trophiesDiff,
		long coinsDiff,
		long trophiesAbsolute,
		long coinsAbsolute,
		short score,
		string tourId,
		EndMatchPrize prize,
		MatchEndOfferMessage offer,
		MatchEndArenaOfferMessage arenaOffer,
		bool forfeited)
	{
		PlayerId = playerId;
		TrophiesDiff = trophiesDiff;
		CoinsDiff = coinsDiff;
		Score = score;
		PlayerName = name;
		TrophiesAbsolute = trophiesAbsolute;
		CoinsAbsolute = coinsAbsolute;
		TourId = tourId;
		Prize = prize;
		Offer = offer;
		ArenaOffer = arenaOffer;
		Forfeited = forfeited;
	}
}

public class EndMatchPrize : MessageBase
{
	public short BagSlot;
	public string BagType;
	public string TourId;

	public EndMatchPrize() {}

	public EndMatchPrize(Protos.MatchChest matchChest)
	{
		// Position is narrowed to a short to fit BagSlot.
		BagSlot = (short)matchChest.Position;
		BagType = matchChest.SubType;
		TourId = matchChest.TourId;
	}

	public override void Serialize(NetworkWriter writer)
	{
		writer.Write(BagSlot);
		writer.Write(BagType);
		writer.Write(TourId);
	}

	public override void Deserialize(NetworkReader reader)
	{
		BagSlot = reader.ReadInt16();
		BagType = reader.ReadString();
		TourId = reader.ReadString();
	}

	/// <summary>
	/// Empty means all three fields hold their defaults: slot 0, and a null or empty bag type and
	/// tour id.
	/// </summary>
	public bool IsEmpty()
	{
		return BagSlot.Equals(default(short)) &&
		       string.IsNullOrEmpty(BagType) &&
		       string.IsNullOrEmpty(TourId);
	}
}

/// <summary>
/// Extends the plain end-of-match offer with a tour id, an integer value and a date kept as text.
/// </summary>
public class MatchEndArenaOfferMessage : MatchEndOfferMessage
{
	public string TourID;
	public int OfferValue;
	public string DateString;

	public MatchEndArenaOfferMessage()
	{
	}

	public MatchEndArenaOfferMessage(string id, string name, string sKU, string chestRewardType, string purchaseType, int goldReward, int gemsReward, int gemsPrice, int coinsPrice, string tourId, int offerValue, string dateString)
		: base(id, name, sKU, chestRewardType, purchaseType, goldReward, gemsReward, gemsPrice, coinsPrice)
	{
		TourID = tourId;
		OfferValue = offerValue;
		DateString = dateString;
	}

	/// <summary>
	/// The base offer fields come first, then the three arena fields; Serialize uses the same
	/// order.
	/// </summary>
	public override void Deserialize(NetworkReader reader)
	{
		base.Deserialize(reader);
		TourID = reader.ReadString();
		OfferValue = reader.ReadInt32();
		DateString = reader.ReadString();
	}

	public override void Serialize(NetworkWriter writer)
	{
		base.Serialize(writer);
		writer.Write(TourID);
		writer.Write(OfferValue);
		writer.Write(DateString);
	}
}

public class MatchEndedMessage : MessageBase
{
	public System.Collections.Generic.IDictionary<string, EndMatchPlayerResult> result;

	public MatchEndedMessage()
	{
		result = new System.Collections.Generic.Dictionary<string, EndMatchPlayerResult>();
	}

	public MatchEndedMessage(params EndMatchPlayerResult[] matchPlayerResult)
	{
		// Results are keyed by PlayerId, so if two entries share an id, the later one replaces the
		// earlier.
		result = new System.Collections.Generic.Dictionary<string, EndMatchPlayerResult>(matchPlayerResult.Length);
		foreach (var resultItems in matchPlayerResult)
		{
			// A fresh struct is built from each input's fields, so the stored result holds the
			// same values as the argument.
			result[resultItems.PlayerId] = new EndMatchPlayerResult(
				resultItems.PlayerId,
				resultItems.PlayerName,
				resultItems.TrophiesDiff,
				resultItems.CoinsDiff,
				resultItems.TrophiesAbsolute,
				resultItems.CoinsAbsolute,
				resultItems.Score,
				resultItems.TourId,
				resultItems.Prize,
				resultItems.Offer,
				resultItems.ArenaOffer,
				resultItems.Forfeited);
		}
	}

	public override void Serialize(NetworkWriter writer)
	{
		var dictionary = (System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<string, EndMatchPlayerResult>>)result;
		
		// The player count goes out as a short, matching the ReadInt16 in Deserialize.
		writer.Write((short)dictionary.Count);
		foreach (var match in result.Values)
		{
			// Per player the order is id, the two long diffs, the two long totals, score, name,
			// tour id, prize, then the offers and the forfeit flag; the name comes after the
			// score, unlike the struct's field order.
			writer.Write(match.PlayerId);
			writer.Write(match.TrophiesDiff);
			writer.Write(match.CoinsDiff);
			writer.Write(match.TrophiesAbsolute);
			writer.Write(match.CoinsAbsolute);
			writer.Write(match.Score);
			writer.Write(match.PlayerName);
			writer.Write(match.TourId);
			// The prize has no presence flag, unlike the two offers, so it is always written and
			// always read back.
			writer.Write(match.Prize);
			// Each offer is preceded by its HasOffer flag, and its body is written only when that
			// flag is true; on read, a false flag leaves the field null.
			writer.Write(match.Offer.HasOffer);
			if (match.Offer.HasOffer)
			{
				writer.Write(match.Offer);
			}
			writer.Write(match.ArenaOffer.HasOffer);
			if (match.ArenaOffer.HasOffer)
			{
				writer.Write(match.ArenaOffer);
			}
			writer.Write(match.Forfeited);
		}
	}

	public override void Deserialize(NetworkReader reader)
	{
		short count = reader.ReadInt16();
		result = new System.Collections.Generic.Dictionary<string, EndMatchPlayerResult>();
		for (int i = 0; i < count; i++)
		{
			var playerId = reader.ReadString();
			var trophieDiff = reader.ReadInt64();
			var coinsDiff = reader.ReadInt64();
			var trophiesAbsolute = reader.ReadInt64();
			var coinsAbsolute = reader.ReadInt64();
			var score = reader.ReadInt16();
			var name = reader.ReadString();
			var tourId = reader.ReadString();
			// ReadMessage constructs a new EndMatchPrize and fills it from the stream.
			EndMatchPrize prize = reader.ReadMessage<EndMatchPrize>();
			MatchEndOfferMessage offer = null;
			if (reader.ReadBoolean())
				offer = reader.ReadMessage<MatchEndOfferMessage>();
			MatchEndArenaOfferMessage arenaOffer = null;
			if (reader.ReadBoolean())
				arenaOffer = reader.ReadMessage<MatchEndArenaOfferMessage>();
			// The forfeit flag is read last, so any field added must be placed at the same point
			// on both sides.
			bool forfeited = reader.ReadBoolean();
			
			result[playerId] = new EndMatchPlayerResult(
				playerId,
				name,
				trophieDiff,
				coinsDiff,
				trophiesAbsolute,
				coinsAbsolute,
				score,
				tourId,
				prize,
				offer,
				arenaOffer,
				forfeited);
		}
	}

	public override string ToString()
	{
		// Builds a debug string with the entry count followed by each key and its value's text.
		string text = "Message size: " + ((System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<string, EndMatchPlayerResult>>)result).Count;

		foreach (var pair in ((System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, EndMatchPlayerResult>>)result))
		{
			text += "Dict Key: " + pair.Key;
			text += string.Format("\n {0}", pair.Value.ToString());
		}

		return text;
	} 
}

public class MatchEndOfferMessage : MessageBase
{
	public string Id;
	public string Name;
	public string SKU;
	public string ChestRewardType;
	public string PurchaseType;
	public int GoldReward;
	public int GemsReward;
	public int GemsPrice;
	public int CoinsPrice;

	public MatchEndOfferMessage()
	{}

	public MatchEndOfferMessage(string id, string name, string sKU, string chestRewardType, string purchaseType, int goldReward, int gemsReward, int gemsPrice, int coinsPrice)
	{
		Id = id;
		Name = name;
		SKU = sKU;
		ChestRewardType = chestRewardType;
		PurchaseType = purchaseType;
		GoldReward = goldReward;
		GemsReward = gemsReward;
		GemsPrice = gemsPrice;
		CoinsPrice = coinsPrice;
	}

	public bool HasOffer
	{
		get
		{
			// An offer exists only when its Id is non-null and non-empty; the other fields are not
			// checked.
			return !string.IsNullOrEmpty(Id);
		}
	}

	public override void Deserialize(NetworkReader reader)
	{
		Id = reader.ReadString();
		Name = reader.ReadString();
		SKU = reader.ReadString();
		ChestRewardType = reader.ReadString();
		PurchaseType = reader.ReadString();
		GoldReward = reader.ReadInt32();
		GemsReward = reader.ReadInt32();
		GemsPrice = reader.ReadInt32();
		CoinsPrice = reader.ReadInt32();
	}

	public override void Serialize(NetworkWriter writer)
	{
		writer.Write(Id);	
		writer.Write(Name);	
		writer.Write(SKU);	
		writer.Write(ChestRewardType);	
		writer.Write(PurchaseType);	
		writer.Write(GoldReward);	
		writer.Write(GemsReward);	
		writer.Write(GemsPrice);	
		writer.Write(CoinsPrice);
	}
}

public class NullMessage : MessageBase
{

}

public class PrepareMatchMessage : MessageBase
{
	public System.Collections.Generic.IDictionary<string, short> GameIds;
	public int Seed;

	public PrepareMatchMessage()
	{
		GameIds = new System.Collections.Generic.Dictionary<string, short>();
		// Seed keeps this default of 10 when Deserialize finds that the payload ends right after
		// the game ids.
		Seed = 10;
	}

	public override void Serialize(NetworkWriter writer)
	{
		// The entry count is an Int32 here, unlike the short counts of the other dictionary
		// messages.
		writer.Write(GameIds.Count);
		foreach (var item in GameIds)
		{
			writer.Write(item.Key);
			writer.Write(item.Value);
		}
		writer.Write(Seed);
	}

	public override void Deserialize(NetworkReader reader)
	{
		int gameIdsTotal = reader.ReadInt32();
		GameIds = new System.Collections.Generic.Dictionary<string, short>();
		for (int i = 0; i < gameIdsTotal; i++)
		{
			// C# evaluates the index before the assigned value, so the key string is read before
			// its short, matching Serialize.
			GameIds[reader.ReadString()] = reader.ReadInt16();
		}

		// Reads the seed only if bytes remain after the ids, so a payload without it still
		// deserializes.
		if (reader.Position != reader.Length)
		{
			Seed = reader.ReadInt32();
		}
	}
}

public class TutorialPrize : MessageBase
{

	public TutorialPrize()
	{
	}

	public MetagameBagPrize Chest { get; set; }
	public int HardCurrency { get; set; }
	public int SoftCurrency { get; set; }
	public int Trophies { get; set; }

	public override void Serialize(NetworkWriter writer)
	{

	}

	public override void Deserialize(NetworkReader reader)
	{

	}
}
