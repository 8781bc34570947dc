/*
 * Purchase entry: two string ids, a count and a category.
 */
using System;
 
public class IapBalancingData
{
    public string NameId;
 
    public string ITunesId;
 
    public int Count;
 
    public IapBalancingData()
    {
    }
 
    public IAPShopElementTypes Type { get; set; }
}
