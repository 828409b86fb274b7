/*
 * Describes one difficulty level of a mission: its displayed difficulty, monster level offset,
 * wave setup, one-time and repeatable reward tables, unlock prerequisite and optional
 * conversations. The only saved state is the completion count, which a hash protects. FromJSON and
 * Complete recompute Hash after changing Completed, and ToJSON refuses to save when the current
 * count no longer matches it. It also forwards asset bundle requests for its conversations and
 * wave.
 */
using System.Text;
using SimpleJSON;

public class MissionDifficulty : IRequiresAssetBundles, ISerializable, ISignable
{
    /// <summary>
    /// This default is kept when the constructor receives a null prerequisite, so IsUnlocked always
    /// has an object to call.
    /// </summary>
    private Prerequisite Prerequisite = new NoPrerequisite();

    /// <summary>
    /// Only FromJSON and Complete set this, not the constructor, and ToJSON compares against
    /// whatever they last stored.
    /// </summary>
    private string Hash;

    private int DisplayedDifficulty;
    private int MonsterLevelOffset;
    private int Completed;

    private LootTable Rewards;
    private LootTable RepeatableRewards;

    private WaveDifficulty WaveDifficulty;

    public MissionDifficulty(int displayedDifficulty, int monsterLevelOffset, WaveDifficulty waveDifficulty, LootTable rewards, LootTable repeatableRewards, Prerequisite prerequisite = null, Conversation conversationAtStart = null, Conversation conversationAtEnd = null, int completed = 0)
    {
        this.DisplayedDifficulty = displayedDifficulty;
        this.MonsterLevelOffset = monsterLevelOffset;
        this.Completed = completed;
        this.Prerequisite = prerequisite ?? this.Prerequisite;
        this.RepeatableRewards = repeatableRewards;
        this.Rewards = rewards;
        this.WaveDifficulty = waveDifficulty;
		this.ConversationAtStart = conversationAtStart;
		this.ConversationAtEnd = conversationAtEnd;
    }

    public Conversation ConversationAtStart { get; private set; }
    public Conversation ConversationAtEnd { get; private set; }

    public void FromJSON(JSONNode json)
    {
        this.Completed = json["completed"].AsInt;
        this.Hash = this.CalculateHash();
    }

    public JSONNode ToJSON()
    {
        // Detects a completion count that differs from the one hashed at the last FromJSON or
        // Complete call, and throws instead of writing it.
        if (this.Hash != this.CalculateHash())
        {
            throw new InvalidHashException();
        }
        JSONNode json = new JSONClass();
        json["completed"].AsInt = this.Completed;
        return json;
    }

    public int GetCompleted()
    {
        return this.Completed;
    }

    public void Complete()
    {
        ++this.Completed;
        // The hash is refreshed right after the increment, so the new count can still be saved.
        this.Hash = this.CalculateHash();
    }

    public bool IsUnlocked()
    {
        // No context object is passed to the prerequisite check.
        return this.Prerequisite.isMet(null);
    }

    public int GetDisplayedDifficulty()
    {
        return this.DisplayedDifficulty;
    }

    public int GetMonsterLevelOffset()
    {
        return this.MonsterLevelOffset;
    }

    public LootTable GetRewards()
    {
        return this.Rewards;
    }

    public LootTable GetRepeatableRewards()
    {
        return this.RepeatableRewards;
    }

    public WaveDifficulty GetWaveDifficulty()
    {
        return this.WaveDifficulty;
    }


    public string CalculateHash()
    {
        return SaveGameManager.HashString(GetDataToHash().ToString());
    }

    /// <summary>
    /// Appends to the caller's builder when one is given, so this data can be chained into a larger
    /// hashed string. Only Completed is included; for example, a count of 3 appends "3".
    /// </summary>
    public StringBuilder GetDataToHash(StringBuilder sb = null)
    {
        sb = sb ?? new StringBuilder();

        sb.Append(Completed);

        return sb;
    }

    public void GetRequiredAssetBundles(RequiredAssetBundles requiredAssetBundles)
    {
        requiredAssetBundles.AddRequiredAssetBundles(ConversationAtStart);
        requiredAssetBundles.AddRequiredAssetBundles(ConversationAtEnd);
        requiredAssetBundles.AddRequiredAssetBundles(WaveDifficulty);
    }
}
