 
/// <summary>
/// Point values for one collectable id: its global, night and fever score points.
/// </summary>
public class CollectableBalancingData
{
    public CollectableBalancingData()
    {
    }
 
    public string NameId { get; set; }
 
    public int GlobalScorePoints { get; set; }
 
    public int NightScorePoints { get; set; }
 
    public int FeverScorePoints { get; set; }
}
