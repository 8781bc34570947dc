/*
 * Holds four integer prompt thresholds as a data contract, serialized in the declared order 1
 * through 4.
 */
using System.Runtime.Serialization;

[DataContract]
public class AppiraterConfig
{
    [DataMember(Order = 1)]
    public int DaysUntilPrompt { get; set; }

    [DataMember(Order = 2)]
    public int UsesUntilPrompt { get; set; }

    [DataMember(Order = 3)]
    public int SignificantEventsUntilPrompt { get; set; }

    [DataMember(Order = 4)]
    public int TimeBeforeReminding { get; set; }
}
