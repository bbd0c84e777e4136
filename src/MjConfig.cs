/*
 * Lazily builds one shared object that holds per-stage AI values, a title-to-background map and a
 * table of tile-dealing odds parsed from a JSON resource. The first read of Instance runs the
 * constructor, which sets the defaults and parses the JSON. It then replaces the AI defaults with
 * a localized comma-separated string when that text key resolves. getCheatByStage turns one
 * stage's JSON entries into MjCheat records, and GetAI clamps the stage into the AI table.
 * PointValue is static and derives a point value from the stage number alone.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// Various configs.
/// Cheat-code, AI stage, various constants for Mahjong
/// </summary>
public class MjConfig
{
    /// <summary>
    /// Only assigned by the Instance getter; the separate inited flag, not a null check, decides
    /// whether it is built.
    /// </summary>
    static MjConfig _instance;
    public static MjConfig Instance
    {
        get
        {
            // The getter builds, reads the AI overrides and only then sets inited, so every later
            // read returns the same object.
            if (!inited)
            {
                _instance = new MjConfig();
                string aiStr = TextLocalization.Language.text("aiCfg");
                // A lookup that returns the key itself is treated as having no override, and the
                // defaults set in the constructor stay.
                if (aiStr != "aiCfg")
                {
                    string[] strAr = aiStr.Split(',');
                    // At most 20 values are read and extra entries are ignored. A shorter list
                    // leaves the remaining defaults in place, and a value that fails to parse
                    // writes 0 into its slot, because TryParse sets its out argument to 0 on
                    // failure.
                    for (int i = 0; i < 20; ++i)
                    {
                        if (strAr.Length > i)
                        {
                            int.TryParse(strAr[i], out _instance.aiCfg[i]);
                        }
                    }
                }
                inited = true;
            }
            return _instance;
        }
    }
    static bool inited = false;
    JSONClass cheatCfg;
    /// <summary>
    /// AI value per stage, indexed by stage number and clamped by GetAI.
    /// </summary>
    int[] aiCfg;
    
    /// <summary>
    /// Maps each title key to one of three background keys; lookups of keys not added here find
    /// nothing.
    /// </summary>
    public Dictionary<string, string> titleBack;
    
    static Dictionary<string, int> apu;


    /// <summary>
    /// Private constructor. Loads cheat config when initialized.
    /// </summary>
    private MjConfig()
    {
        // Default AI values for stages 0 to 19; the localized string in Instance may overwrite any
        // of them.
        aiCfg = new int[] {
            2,2,4,4,6,6,10,10,12,12,14,22,26,28,30,15,23,27,29,31
            
        };

        // Dictionary.Add throws on a repeated key, so every key added below must be unique or
        // construction fails.
        Dictionary<string, string> tTB = new Dictionary<string, string>();
        tTB.Add("TLE00000", "TLECMN00");
        tTB.Add("TLE00001", "TLECMN00");
        tTB.Add("TLE00002", "TLECMN00");
        tTB.Add("TLE00003", "TLECMN00");
        tTB.Add("TLE00004", "TLECMN00");
        tTB.Add("TLE00005", "TLECMN00");

        tTB.Add("TLE00006", "TLECMN01");
        tTB.Add("TLE00007", "TLECMN01");
        tTB.Add("TLE00008", "TLECMN01");
        tTB.Add("TLE00009", "TLECMN01");
        tTB.Add("TLE00010", "TLECMN01");
        tTB.Add("TLE00011", "TLECMN01");


        tTB.Add("TLE00012", "TLECMN02");
        tTB.Add("TLE00013", "TLECMN02");
        tTB.Add("TLE00014", "TLECMN02");
        tTB.Add("TLE00015", "TLECMN02");
        //endles
        tTB.Add("TLC00000", "TLECMN00");
        tTB.Add("TLC00001", "TLECMN00");
        tTB.Add("TLC00002", "TLECMN00");
        tTB.Add("TLC00003", "TLECMN00");
        tTB.Add("TLC00004", "TLECMN00");

        tTB.Add("TLC00005", "TLECMN01");
        tTB.Add("TLC00006", "TLECMN01");
        tTB.Add("TLC00007", "TLECMN01");
        tTB.Add("TLC00008", "TLECMN01");

        tTB.Add("TLC00009", "TLECMN02");
        tTB.Add("TLC00010", "TLECMN02");
        //custom
        tTB.Add("TLG00000", "TLECMN01");
        tTB.Add("TLG00001", "TLECMN02");
        //event
        tTB.Add("TLJ00026", "TLECMN00");
        tTB.Add("TLJ00027", "TLECMN01");
        tTB.Add("TLJ00028", "TLECMN02");

        tTB.Add("TLJ00037", "TLECMN00");
        tTB.Add("TLJ00038", "TLECMN00");
        tTB.Add("TLJ00039", "TLECMN00");
        tTB.Add("TLJ00040", "TLECMN00");

        tTB.Add("TLJ00041", "TLECMN01");
        tTB.Add("TLJ00042", "TLECMN01");
        tTB.Add("TLJ00043", "TLECMN01");

        tTB.Add("TLJ00044", "TLECMN02");
        tTB.Add("TLJ00045", "TLECMN02");

        tTB.Add("TLJ00052", "TLECMN01");
        tTB.Add("TLJ00053", "TLECMN00");
        tTB.Add("TLJ00054", "TLECMN01");
        tTB.Add("TLJ00055", "TLECMN02");
        tTB.Add("TLJ00056", "TLECMN01");
        tTB.Add("TLJ00057", "TLECMN01");
        tTB.Add("TLJ00058", "TLECMN02");
        tTB.Add("TLJ00059", "TLECMN01");
        tTB.Add("TLJ00060", "TLECMN02");
        tTB.Add("TLJ00061", "TLECMN01");
        tTB.Add("TLJ00062", "TLECMN02");
        tTB.Add("TLJ00063", "TLECMN01");
        tTB.Add("TLJ00064", "TLECMN02");
        tTB.Add("TLJ00065", "TLECMN01");
        tTB.Add("TLJ00066", "TLECMN02");

        tTB.Add("TLJ00073", "TLECMN01");
        tTB.Add("TLJ00074", "TLECMN02");
        tTB.Add("TLJ00075", "TLECMN01");
        tTB.Add("TLJ00076", "TLECMN02");
        tTB.Add("TLJ00077", "TLECMN01");
        tTB.Add("TLJ00078", "TLECMN02");
        tTB.Add("TLJ00079", "TLECMN01");
        tTB.Add("TLJ00080", "TLECMN02");
        tTB.Add("TLJ00081", "TLECMN01");
        tTB.Add("TLJ00082", "TLECMN02");
        tTB.Add("TLJ00083", "TLECMN01");
        tTB.Add("TLJ00084", "TLECMN02");
        tTB.Add("TLJ00085", "TLECMN01");
        tTB.Add("TLJ00086", "TLECMN02");
        tTB.Add("TLJ00087", "TLECMN01");
        tTB.Add("TLJ00088", "TLECMN02");
        tTB.Add("TLJ00089", "TLECMN01");
        tTB.Add("TLJ00090", "TLECMN02");
        tTB.Add("TLJ00091", "TLECMN01");
        tTB.Add("TLJ00092", "TLECMN02");
        tTB.Add("TLJ00093", "TLECMN01");
        tTB.Add("TLJ00094", "TLECMN02");
        tTB.Add("TLJ00095", "TLECMN01");
        tTB.Add("TLJ00096", "TLECMN02");

        tTB.Add("TLJ00097", "TLECMN02");//english
        tTB.Add("TLJ00098", "TLECMN02");//chinese trad
        tTB.Add("TLJ00099", "TLECMN02");//chinese simp
        tTB.Add("TLJ00100", "TLECMN02");//german
        tTB.Add("TLJ00101", "TLECMN02");//spanish
        tTB.Add("TLJ00102", "TLECMN02");//french
        tTB.Add("TLJ00103", "TLECMN02");//portuguese
        tTB.Add("TLJ00104", "TLECMN02");//portuguese brazillian
        tTB.Add("TLJ00105", "TLECMN02");//russian
        tTB.Add("TLJ00106", "TLECMN02");//korean
        tTB.Add("TLJ00107", "TLECMN02");//japanese
        tTB.Add("TLJ00109", "TLECMN02");//indonesian
        tTB.Add("TLJ00110", "TLECMN02");//italian
        titleBack = tTB;

        // The JSON resource must exist and parse to an object: if the asset is missing,
        // Resources.Load returns null and reading .text throws, so Instance cannot be built.
        cheatCfg = (JSONClass) JSON.Parse(((TextAsset) Resources.Load("Config/mjCheat")).text);
    }

    /// <summary>
    /// Point bases that repeat every three stages and are scaled by a power of ten in PointValue.
    /// </summary>
    static int[] basePoint = { 1, 2, 5 };

    /// <summary>
    /// Gets the cheat info by stage. <see cref="MjCheat"/>
    /// </summary>
    /// <returns>The cheat list.</returns>
    /// <param name="stg">Stage</param>
    public List<MjCheat> getCheatByStage(int stg)
    {
        // Stages past the last one reuse the last stage's data. Stage numbers are padded to two
        // digits, so stage 3 gives key "st03" and stage 12 gives "st12".
        if (stg >= cheatCfg.Count)
        {
            stg = cheatCfg.Count - 1;
        }
        List<MjCheat> res = new List<MjCheat>();
        string key = "st";
        if (stg < 10) key += "0";
        key += stg;
        // Builds one MjCheat per entry of the chosen stage.
        for (int i = 0; i < cheatCfg[key].Count; ++i)
        {
            MjCheat mc = new MjCheat();
            // Stays -1 when an entry lists no suit or random type.
            mc.type = -1;
            mc.percent = cheatCfg[key][i]["chance"].AsFloat;
            for (int j = 0; j < cheatCfg[key][i]["cheat"].Count; ++j)
            {
                // Suits map to 0 to 2 and random to 3, then fall through to set typeMax and
                // typeMin. Wind and pair fill their own ranges and continue, skipping those lines.
                // Unknown types are ignored, and when several suit entries appear the last one
                // wins.
                switch ((string)cheatCfg[key][i]["cheat"][j]["TYPE"])
                {
                    case "random":
                        mc.type = 3;
                        break;
                    case "character":
                        mc.type = 0;
                        break;
                    case "bamboo":
                        mc.type = 1;
                        break;
                    case "circle":
                        mc.type = 2;
                        break;
                    case "wind":
                        mc.windMax = cheatCfg[key][i]["cheat"][j]["max"].AsInt;
                        mc.windMin = cheatCfg[key][i]["cheat"][j]["min"].AsInt;
                        continue;
                    case "pair":
                        mc.pairMax = cheatCfg[key][i]["cheat"][j]["max"].AsInt;
                        mc.pairMin = cheatCfg[key][i]["cheat"][j]["min"].AsInt;
                        continue;
                    default: continue;
                }
                mc.typeMax = cheatCfg[key][i]["cheat"][j]["max"].AsInt;
                mc.typeMin = cheatCfg[key][i]["cheat"][j]["min"].AsInt;
            }
            res.Add(mc);
        }
        return res;
    }

    /// <summary>
    /// Clamps out-of-range stages to the ends of the table: with the defaults, stage -1 gives 2 and
    /// stage 25 gives 31.
    /// </summary>
    public int GetAI(int stage)
    {
        if (stage < 0)
        {
            return aiCfg[0];
        }
        if (stage >= aiCfg.Length)
        {
            return aiCfg[aiCfg.Length - 1];
        }
        return aiCfg[stage];
    }
    /// <summary>
    /// Integer power by repeated multiplication: a pow of 0 or below returns 1, and results past
    /// int range wrap in the default unchecked context.
    /// </summary>
    private static int Pow(int num, int pow){
    	int result=1;
    	for(int i=0;i<pow;i++){
    		result*=num;
    	}
    	return result;
    }
    /// <summary>
    /// Cycles 1, 2, 5 and adds a zero every three stages: stage 7 gives basePoint[1] * 10^2 = 200,
    /// stage 3 gives 10. A negative stage gives a negative remainder and throws on the array index.
    /// </summary>
    public static int PointValue(int stage)
    {
        return basePoint[stage % 3] * Pow(10, stage / 3) ;
    }
}
