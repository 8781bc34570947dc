/*
 * Builds translated display text through LocaHelper.Tr. It makes task descriptions from a trigger
 * type, an optional parameter and a value, and names and descriptions of placeable coin-shop
 * items. Task text picks one translation key per trigger, fills in the value and strips braces.
 * Item text looks up balancing data and translates only Placeable entries.
 */
using System.Collections.Generic;
using MeldeTroLib.Text;
using UnityEngine;

public static class LocaConverter
{

    internal static string GetTaskLabelText(TriggerTypes triggerTypes, string param, float value)
    {
        // The {param} entry is added only when param is non-empty, and its text is itself the
        // translation of tsk_param_ plus param.
        Dictionary<string, string> parameter = new Dictionary<string, string>();

        if(!string.IsNullOrEmpty(param))
        {
            parameter.Add("{param}", LocaHelper.Tr("tsk_param_" + param));
        }

    	string trigger = string.Empty;

        switch (triggerTypes)
        {
            case TriggerTypes.Collect:
				Debug.Log("tsk_desc_collect  =  " + LocaHelper.Tr("tsk_desc_collect"));
                trigger = LocaHelper.Tr("tsk_desc_collect", parameter);
                break;
            case TriggerTypes.NightsCompleted:
                trigger = LocaHelper.Tr("tsk_desc_nightscompleted", parameter);
                break;
            case TriggerTypes.DaysCompleted:
                trigger = LocaHelper.Tr("tsk_desc_dayscompleted", parameter);
                break;
            case TriggerTypes.FeverModeStarted:
                trigger = LocaHelper.Tr("tsk_desc_fevermodestarted", parameter);
                break;
            case TriggerTypes.FeverModeDuration:
                trigger = LocaHelper.Tr("tsk_desc_fevermodeduration", parameter);
                break;
            case TriggerTypes.ScoreReached:
                // ScoreReached picks a variant by substring. night is tested before day, so a
                // param containing both gets the night text, and a param containing neither gets
                // the generic text.
                if (!string.IsNullOrEmpty(param) && param.Contains("night"))
                {
                    trigger = LocaHelper.Tr("tsk_desc_nightscorereached", parameter);
                }
                else if (!string.IsNullOrEmpty(param) && param.Contains("day"))
                {
                    trigger = LocaHelper.Tr("tsk_desc_dayscorereached", parameter);
                }
                else
                {
                    trigger = LocaHelper.Tr("tsk_desc_scorereached", parameter);
                }
                break;
            case TriggerTypes.JumpDuration:
                trigger = LocaHelper.Tr("tsk_desc_jumpduration", parameter);
                break;
            case TriggerTypes.OverallJumpDuration:
                trigger = LocaHelper.Tr("tsk_desc_overalljumpduration", parameter);
                break;
            case TriggerTypes.RunDuration:
                trigger = LocaHelper.Tr("tsk_desc_runduration", parameter);
                break;
            default:
                // Unlisted trigger types return this fixed, untranslated message and skip the
                // replacements below.
                return "Trigger Type is missing!";
        }

        // The value is rounded to a whole number, then the braces are removed. For example, a
        // translated {value} with 12.6 becomes {13} and then 13.
        trigger = trigger.Replace("value", value.ToString("0"));
        trigger = trigger.Replace("{", string.Empty);
        trigger = trigger.Replace("}", string.Empty);

        return trigger;
    }

    internal static string GetPlaceableObjectName(string name)
    {
        CoinShopBalancingData balancingData = CoinShopBalancingDataProvider.GetBalancingData(name);

        // Only Placeable entries get a name. Other types log an error and return an empty string.
        if (balancingData.Type == CoinShopElementTypes.Placeable)
        {
            return LocaHelper.Tr("item_" + balancingData.NameId + "_name", balancingData.NameId);
        }

        Debug.LogError("This is not a Placeable Object Purchase: " +balancingData.NameId);

        return string.Empty;
    }

    internal static string GetPlaceableObjectDesc(string name)
    {
        CoinShopBalancingData balancingData = CoinShopBalancingDataProvider.GetBalancingData(name);

        // Same lookup and type check as GetPlaceableObjectName, using the _desc key.
        if (balancingData.Type == CoinShopElementTypes.Placeable)
        {
            return LocaHelper.Tr("item_" + balancingData.NameId + "_desc", balancingData.NameId);
        }

        Debug.LogError("This is not a Placeable Object Purchase: " + balancingData.NameId);

        return string.Empty;
    }



}
