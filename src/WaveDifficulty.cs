/// <summary>
/// Settings for one battle wave: a wave id, an energy value, a loot table and an optional music
/// track name. The music name is the only asset it reports through GetRequiredAssetBundles.
/// </summary>
public class WaveDifficulty : IRequiresAssetBundles
{
    private int WaveId;

    private LootTable Loot;
    private int Energy;

    public string MusicName { get; private set; }

    public WaveDifficulty(int wave, int energy, LootTable loot, string musicName = null)
    {
        this.WaveId = wave;
        this.Loot = loot;
        this.Energy = energy;
        this.MusicName = musicName;
    }

    public int GetWaveId()
    {
        return this.WaveId;
    }

    public LootTable GetLoot()
    {
        return this.Loot;
    }

    public int GetEnergy()
    {
        return this.Energy;
    }

    public void GetRequiredAssetBundles(RequiredAssetBundles requiredAssetBundles)
    {
        requiredAssetBundles.AddAsset(MusicName);
    }
}
