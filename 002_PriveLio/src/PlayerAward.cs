/*
 * Wraps an award record stored as keyed entries in PDictionary. The data constructor copies each
 * incoming entry, turning "date" from Unix seconds into a DateTime and "awarded" into a
 * PlayerAchievement. Each typed property reads and writes its own key through the base class's
 * helpers.
 */
using UnityEngine;
using System;

public class PlayerAward : PDictionary
{
    public PlayerAward() { }

    /// <summary>
    /// The cast on "date" unboxes, so the value must be a boxed double; a boxed int or long throws
    /// InvalidCastException. For example, 86400.0 becomes midnight on 2 January 1970, with no time
    /// zone applied.
    /// </summary>
    public PlayerAward(System.Collections.Generic.Dictionary<string, object> data)
    {
        foreach (var key in data.Keys)
        {
            if (key == "date")
            {
                var epoch = new DateTime(1970, 1, 1, 0, 0, 0);
                date = epoch.AddSeconds((double)data[key]);
            }
            else if (key == "awarded")
                awarded = new PlayerAchievement((System.Collections.Generic.Dictionary<string, object>)data[key]);
            else
                this[key] = data[key];
        }
    }

    public string playerid
    {
        get { return GetString("playerid"); }
        set { SetProperty("playerid", value); }
    }
    public string playername
    {
        get { return GetString("playername"); }
        set { SetProperty("playername", value); }
    }
    public string source
    {
        get { return GetString("source"); }
        set { SetProperty("source", value); }
    }
    public PlayerAchievement awarded
    {
        // Returns null when the key is absent rather than throwing.
        get { return ContainsKey("awarded") ? (PlayerAchievement)this["awarded"] : null; }
        private set { SetProperty("awarded", value); }
    }
    public long awards
    {
        get { return GetLong("awards"); }
        set { SetProperty("awards", value); }
    }

    // timestamp
    public DateTime date
    {
        // Falls back to the current local time when no date was stored, so repeated reads can
        // differ.
        get { return ContainsKey("date") ? (DateTime)this["date"] : DateTime.Now; }
        private set { SetProperty("date", value); }
    }

    public string rdate
    {
        get { return GetString("rdate"); }
    }

    // for any arbitrary fields
    public System.Collections.Generic.Dictionary<string, object> fields
    {
        // When "fields" is absent, a new empty dictionary is returned but not stored, so adding to
        // it changes nothing; assign through the setter to keep entries.
        get { return ContainsKey("fields") ? ((System.Collections.Generic.Dictionary<string, object>)this["fields"]) : new System.Collections.Generic.Dictionary<string, object>(); }
        set { SetProperty("fields", value); }
    }

}
