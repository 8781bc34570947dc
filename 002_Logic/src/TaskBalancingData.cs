/*
 * Task entry: an id and a trigger list, null until assigned.
 */
using LH.DataModels;
using System.Collections.Generic;
 
public class TaskBalancingData
{
    public List<TriggerData> TriggerList;
 
    public TaskBalancingData()
    {
    }
 
    public string NameId { get; set; }
}
