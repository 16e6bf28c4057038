/*
 * Holds a fixed table of 101 card records, keyed "Card000" through "Card100", and offers two
 * lookups over it. Dic fills the shared static dictionary on its first call and returns it on
 * every call. Lis and Tem both call Dic first, so callers need no separate setup step. Tem joins
 * its arguments with ':' and does one exact dictionary lookup, returning null on a miss. Lis
 * appends ':' after each argument and scans every entry for keys that start with that text. All
 * three hand out the same stored instances, so a change made through any result is seen by later
 * lookups.
 */
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// One record per card. All fields are public and writable, and Lis, Tem and Dic return the objects
/// stored in msData directly rather than new ones.
/// </summary>
public class GameCardHardTemplate
{
    /// <summary>
    /// Dictionary key for the record and the only text Tem and Lis match against. Every row uses
    /// 'Card' plus three digits with no ':' inside, and both lookups rely on that.
    /// </summary>
    public string key ;
    /// <summary>
    /// From Card002 up, score equals the key's number; Card000 and Card001 both hold 1.
    /// </summary>
    public int score ;
    /// <summary>
    /// Every row pairs this with a startblock of the same index: Background_003 goes with
    /// StartBlock03, and likewise for 001 to 006.
    /// </summary>
    public string background ;
    /// <summary>
    /// Set to 5 in every row.
    /// </summary>
    public int number ;
    /// <summary>
    /// Set to 3f in every row; this is the only float field.
    /// </summary>
    public float height ;
    /// <summary>
    /// From Card001 to Card100, each row's target is larger than the one before, running from 60 up
    /// to 2340. Card000 holds 120, the same as Card004.
    /// </summary>
    public int target ;
    /// <summary>
    /// Takes values StartBlock01 to StartBlock06 and is matched to background as described above.
    /// </summary>
    public string startblock ;
    /// <summary>
    /// Every bonus row uses Cube004. In the other rows it follows the background: 001 to Cube003,
    /// 002 to Cube007, 003 to Cube011, 004 to Cube015, 005 to Cube019 and 006 to Cube023.
    /// </summary>
    public string revive ;
    /// <summary>
    /// Set to 1 on every fifth card from Card005 to Card100 (twenty rows) and 0 on all others.
    /// </summary>
    public int bonus ;
    /// <summary>
    /// Returns every record whose key, followed by ':', starts with the arguments joined as 'a:b:'.
    /// Matching stops at ':' boundaries, so this is not a free-text prefix search: Lis("Card01")
    /// builds 'Card01:', which no 'Card010:' or similar entry starts with, so it returns an empty
    /// list. With no arguments the prefix is empty and all 101 records come back.
    /// </summary>
    public static List<GameCardHardTemplate> Lis(params object[] keys)
    {
        // Fills the table before the scan; on a first call without it the dictionary would still
        // be empty and the list would come back empty.
        Dic();
        // Starts empty so that, with no arguments, the prefix stays empty and every key passes the
        // StartsWith test.
        string nkey = "";
        foreach ( object i in keys )
            nkey += i.ToString()+":";
        // A new list is built on each call, so callers may change it freely. When nothing matches,
        // an empty list is returned, not null.
        List<GameCardHardTemplate> com = new List<GameCardHardTemplate>();
        // Linear pass over all entries. The result order follows the dictionary's enumeration; no
        // sort is done here.
        foreach ( KeyValuePair<string, GameCardHardTemplate> kv in msData )
        {
            // Appending ':' to the stored key lets an exact full-key match pass the same test as a
            // prefix: 'Card005' plus ':' starts with 'Card005:'.
            if( (kv.Key.ToString()+ ":").StartsWith(nkey))
            {
                // Adds the stored object itself, so editing a listed record edits the table entry.
                com.Add(kv.Value);
            } 
        }
        // Because stored keys hold no ':', a call with one argument yields at most one record. A
        // call with two or more yields none, and a call with none yields all of them.
        return com;

    }
    /// <summary>
    /// Fills msData once and returns that same dictionary object on every call. The caller gets the
    /// live table, so adding or removing entries through it changes what Lis and Tem find.
    /// </summary>
    public static Dictionary<string, GameCardHardTemplate> Dic()
    {
        // msIsInit is the only guard; once it is true, later calls skip straight to the return.
        if ( !msIsInit )
        { 
            // The flag is raised before any row is added, so if an Add threw, later calls would
            // return whatever rows were added before it rather than filling again.
            msIsInit = true;
            // One variable is reused for every row, but each block assigns a new object to it
            // before setting fields, so no two keys share an instance.
            GameCardHardTemplate n ;

	// Each block below creates one record, sets all nine fields and adds it. Dictionary.Add throws
	// ArgumentException on a repeated key, so any new row needs a key not used above.
	n = new GameCardHardTemplate();
	n.key = "Card000";
	n.score = 1;
	n.background = "Background_001";
	n.number = 5;
	n.height = 3f;
	n.target = 120;
	n.startblock = "StartBlock01";
	n.revive = "Cube003";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	// Card001 matches Card000 in score, background, startblock and revive; the two rows differ
	// only in key and target.
	n = new GameCardHardTemplate();
	n.key = "Card001";
	n.score = 1;
	n.background = "Background_001";
	n.number = 5;
	n.height = 3f;
	n.target = 60;
	n.startblock = "StartBlock01";
	n.revive = "Cube003";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card002";
	n.score = 2;
	n.background = "Background_002";
	n.number = 5;
	n.height = 3f;
	n.target = 80;
	n.startblock = "StartBlock02";
	n.revive = "Cube007";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card003";
	n.score = 3;
	n.background = "Background_003";
	n.number = 5;
	n.height = 3f;
	n.target = 100;
	n.startblock = "StartBlock03";
	n.revive = "Cube011";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card004";
	n.score = 4;
	n.background = "Background_004";
	n.number = 5;
	n.height = 3f;
	n.target = 120;
	n.startblock = "StartBlock04";
	n.revive = "Cube015";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	// First bonus row. Revive switches to Cube004 here while background stays Background_001, so
	// bonus rows break the background-to-revive pairing.
	n = new GameCardHardTemplate();
	n.key = "Card005";
	n.score = 5;
	n.background = "Background_001";
	n.number = 5;
	n.height = 3f;
	n.target = 140;
	n.startblock = "StartBlock01";
	n.revive = "Cube004";
	n.bonus = 1;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card006";
	n.score = 6;
	n.background = "Background_005";
	n.number = 5;
	n.height = 3f;
	// Targets climb in runs of five, and each run ends on a bonus card. Within a run they step by
	// 20 up to Card030, and each new run starts at least 60 above where the last one ended: here
	// 140 on Card005 is followed by 200 on Card006.
	n.target = 200;
	n.startblock = "StartBlock05";
	n.revive = "Cube019";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card007";
	n.score = 7;
	n.background = "Background_006";
	n.number = 5;
	n.height = 3f;
	n.target = 220;
	n.startblock = "StartBlock06";
	n.revive = "Cube023";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card008";
	n.score = 8;
	n.background = "Background_001";
	n.number = 5;
	n.height = 3f;
	n.target = 240;
	n.startblock = "StartBlock01";
	n.revive = "Cube003";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card009";
	n.score = 9;
	n.background = "Background_002";
	n.number = 5;
	n.height = 3f;
	n.target = 260;
	n.startblock = "StartBlock02";
	n.revive = "Cube007";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card010";
	n.score = 10;
	n.background = "Background_005";
	n.number = 5;
	n.height = 3f;
	n.target = 280;
	n.startblock = "StartBlock05";
	n.revive = "Cube004";
	// Second bonus row; like every bonus row it pairs Cube004 with whatever background the row
	// uses, here Background_005.
	n.bonus = 1;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card011";
	n.score = 11;
	n.background = "Background_003";
	n.number = 5;
	n.height = 3f;
	n.target = 380;
	n.startblock = "StartBlock03";
	n.revive = "Cube011";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card012";
	n.score = 12;
	n.background = "Background_004";
	n.number = 5;
	n.height = 3f;
	n.target = 400;
	n.startblock = "StartBlock04";
	n.revive = "Cube015";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card013";
	n.score = 13;
	n.background = "Background_005";
	n.number = 5;
	n.height = 3f;
	n.target = 420;
	n.startblock = "StartBlock05";
	n.revive = "Cube019";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card014";
	n.score = 14;
	n.background = "Background_006";
	n.number = 5;
	n.height = 3f;
	n.target = 440;
	n.startblock = "StartBlock06";
	n.revive = "Cube023";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card015";
	n.score = 15;
	n.background = "Background_003";
	n.number = 5;
	n.height = 3f;
	n.target = 460;
	n.startblock = "StartBlock03";
	n.revive = "Cube004";
	n.bonus = 1;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card016";
	n.score = 16;
	n.background = "Background_001";
	n.number = 5;
	n.height = 3f;
	n.target = 520;
	n.startblock = "StartBlock01";
	n.revive = "Cube003";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card017";
	n.score = 17;
	n.background = "Background_002";
	n.number = 5;
	n.height = 3f;
	n.target = 540;
	n.startblock = "StartBlock02";
	n.revive = "Cube007";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card018";
	n.score = 18;
	n.background = "Background_003";
	n.number = 5;
	n.height = 3f;
	n.target = 560;
	n.startblock = "StartBlock03";
	n.revive = "Cube011";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card019";
	n.score = 19;
	n.background = "Background_004";
	n.number = 5;
	n.height = 3f;
	n.target = 580;
	n.startblock = "StartBlock04";
	n.revive = "Cube015";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card020";
	n.score = 20;
	n.background = "Background_002";
	n.number = 5;
	n.height = 3f;
	n.target = 600;
	n.startblock = "StartBlock02";
	n.revive = "Cube004";
	n.bonus = 1;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card021";
	n.score = 21;
	n.background = "Background_005";
	n.number = 5;
	n.height = 3f;
	n.target = 660;
	n.startblock = "StartBlock05";
	n.revive = "Cube019";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card022";
	n.score = 22;
	n.background = "Background_006";
	n.number = 5;
	n.height = 3f;
	n.target = 680;
	n.startblock = "StartBlock06";
	n.revive = "Cube023";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card023";
	n.score = 23;
	n.background = "Background_001";
	n.number = 5;
	n.height = 3f;
	n.target = 700;
	n.startblock = "StartBlock01";
	n.revive = "Cube003";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card024";
	n.score = 24;
	n.background = "Background_002";
	n.number = 5;
	n.height = 3f;
	n.target = 720;
	n.startblock = "StartBlock02";
	n.revive = "Cube007";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card025";
	n.score = 25;
	n.background = "Background_006";
	n.number = 5;
	n.height = 3f;
	n.target = 740;
	n.startblock = "StartBlock06";
	n.revive = "Cube004";
	n.bonus = 1;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card026";
	n.score = 26;
	n.background = "Background_003";
	n.number = 5;
	n.height = 3f;
	n.target = 800;
	n.startblock = "StartBlock03";
	n.revive = "Cube011";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card027";
	n.score = 27;
	n.background = "Background_004";
	n.number = 5;
	n.height = 3f;
	n.target = 820;
	n.startblock = "StartBlock04";
	n.revive = "Cube015";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card028";
	n.score = 28;
	n.background = "Background_001";
	n.number = 5;
	n.height = 3f;
	n.target = 840;
	n.startblock = "StartBlock01";
	n.revive = "Cube003";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card029";
	n.score = 29;
	n.background = "Background_002";
	n.number = 5;
	n.height = 3f;
	n.target = 860;
	n.startblock = "StartBlock02";
	n.revive = "Cube007";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card030";
	n.score = 30;
	n.background = "Background_003";
	n.number = 5;
	n.height = 3f;
	n.target = 880;
	n.startblock = "StartBlock03";
	n.revive = "Cube004";
	n.bonus = 1;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card031";
	n.score = 31;
	n.background = "Background_004";
	n.number = 5;
	n.height = 3f;
	// Card031 starts the 1000s with the widest gap between runs, 120 above Card030's 880. From
	// here on, targets within a run rise by 10 instead of 20.
	n.target = 1000;
	n.startblock = "StartBlock04";
	n.revive = "Cube015";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card032";
	n.score = 32;
	n.background = "Background_001";
	n.number = 5;
	n.height = 3f;
	n.target = 1010;
	n.startblock = "StartBlock01";
	n.revive = "Cube003";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card033";
	n.score = 33;
	n.background = "Background_005";
	n.number = 5;
	n.height = 3f;
	n.target = 1020;
	n.startblock = "StartBlock05";
	n.revive = "Cube019";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card034";
	n.score = 34;
	n.background = "Background_006";
	n.number = 5;
	n.height = 3f;
	n.target = 1030;
	n.startblock = "StartBlock06";
	n.revive = "Cube023";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card035";
	n.score = 35;
	n.background = "Background_001";
	n.number = 5;
	n.height = 3f;
	n.target = 1040;
	n.startblock = "StartBlock01";
	n.revive = "Cube004";
	n.bonus = 1;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card036";
	n.score = 36;
	n.background = "Background_002";
	n.number = 5;
	n.height = 3f;
	n.target = 1100;
	n.startblock = "StartBlock02";
	n.revive = "Cube007";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card037";
	n.score = 37;
	n.background = "Background_005";
	n.number = 5;
	n.height = 3f;
	n.target = 1110;
	n.startblock = "StartBlock05";
	n.revive = "Cube019";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card038";
	n.score = 38;
	n.background = "Background_003";
	n.number = 5;
	n.height = 3f;
	n.target = 1120;
	n.startblock = "StartBlock03";
	n.revive = "Cube011";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card039";
	n.score = 39;
	n.background = "Background_004";
	n.number = 5;
	n.height = 3f;
	n.target = 1130;
	n.startblock = "StartBlock04";
	n.revive = "Cube015";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card040";
	n.score = 40;
	n.background = "Background_005";
	n.number = 5;
	n.height = 3f;
	n.target = 1140;
	n.startblock = "StartBlock05";
	n.revive = "Cube004";
	n.bonus = 1;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card041";
	n.score = 41;
	n.background = "Background_006";
	n.number = 5;
	n.height = 3f;
	n.target = 1200;
	n.startblock = "StartBlock06";
	n.revive = "Cube023";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card042";
	n.score = 42;
	n.background = "Background_003";
	n.number = 5;
	n.height = 3f;
	n.target = 1210;
	n.startblock = "StartBlock03";
	n.revive = "Cube011";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card043";
	n.score = 43;
	n.background = "Background_001";
	n.number = 5;
	n.height = 3f;
	n.target = 1220;
	n.startblock = "StartBlock01";
	n.revive = "Cube003";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card044";
	n.score = 44;
	n.background = "Background_002";
	n.number = 5;
	n.height = 3f;
	n.target = 1230;
	n.startblock = "StartBlock02";
	n.revive = "Cube007";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card045";
	n.score = 45;
	n.background = "Background_003";
	n.number = 5;
	n.height = 3f;
	n.target = 1240;
	n.startblock = "StartBlock03";
	n.revive = "Cube004";
	n.bonus = 1;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card046";
	n.score = 46;
	n.background = "Background_004";
	n.number = 5;
	n.height = 3f;
	n.target = 1300;
	n.startblock = "StartBlock04";
	n.revive = "Cube015";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card047";
	n.score = 47;
	n.background = "Background_002";
	n.number = 5;
	n.height = 3f;
	n.target = 1310;
	n.startblock = "StartBlock02";
	n.revive = "Cube007";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card048";
	n.score = 48;
	n.background = "Background_005";
	n.number = 5;
	n.height = 3f;
	n.target = 1320;
	n.startblock = "StartBlock05";
	n.revive = "Cube019";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card049";
	n.score = 49;
	n.background = "Background_006";
	n.number = 5;
	n.height = 3f;
	n.target = 1330;
	n.startblock = "StartBlock06";
	n.revive = "Cube023";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card050";
	n.score = 50;
	n.background = "Background_001";
	n.number = 5;
	n.height = 3f;
	n.target = 1340;
	n.startblock = "StartBlock01";
	n.revive = "Cube004";
	n.bonus = 1;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card051";
	n.score = 51;
	n.background = "Background_002";
	n.number = 5;
	n.height = 3f;
	n.target = 1400;
	n.startblock = "StartBlock02";
	n.revive = "Cube007";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card052";
	n.score = 52;
	n.background = "Background_006";
	n.number = 5;
	n.height = 3f;
	n.target = 1410;
	n.startblock = "StartBlock06";
	n.revive = "Cube023";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card053";
	n.score = 53;
	n.background = "Background_003";
	n.number = 5;
	n.height = 3f;
	n.target = 1420;
	n.startblock = "StartBlock03";
	n.revive = "Cube011";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card054";
	n.score = 54;
	n.background = "Background_004";
	n.number = 5;
	n.height = 3f;
	n.target = 1430;
	n.startblock = "StartBlock04";
	n.revive = "Cube015";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card055";
	n.score = 55;
	n.background = "Background_001";
	n.number = 5;
	n.height = 3f;
	n.target = 1440;
	n.startblock = "StartBlock01";
	n.revive = "Cube004";
	n.bonus = 1;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card056";
	n.score = 56;
	n.background = "Background_002";
	n.number = 5;
	n.height = 3f;
	n.target = 1500;
	n.startblock = "StartBlock02";
	n.revive = "Cube007";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card057";
	n.score = 57;
	n.background = "Background_003";
	n.number = 5;
	n.height = 3f;
	n.target = 1510;
	n.startblock = "StartBlock03";
	n.revive = "Cube011";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card058";
	n.score = 58;
	n.background = "Background_004";
	n.number = 5;
	n.height = 3f;
	n.target = 1520;
	n.startblock = "StartBlock04";
	n.revive = "Cube015";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card059";
	n.score = 59;
	n.background = "Background_001";
	n.number = 5;
	n.height = 3f;
	n.target = 1530;
	n.startblock = "StartBlock01";
	n.revive = "Cube003";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card060";
	n.score = 60;
	n.background = "Background_005";
	n.number = 5;
	n.height = 3f;
	n.target = 1540;
	n.startblock = "StartBlock05";
	n.revive = "Cube004";
	n.bonus = 1;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card061";
	n.score = 61;
	n.background = "Background_006";
	n.number = 5;
	n.height = 3f;
	n.target = 1600;
	n.startblock = "StartBlock06";
	n.revive = "Cube023";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card062";
	n.score = 62;
	n.background = "Background_001";
	n.number = 5;
	n.height = 3f;
	n.target = 1610;
	n.startblock = "StartBlock01";
	n.revive = "Cube003";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card063";
	n.score = 63;
	n.background = "Background_002";
	n.number = 5;
	n.height = 3f;
	n.target = 1620;
	n.startblock = "StartBlock02";
	n.revive = "Cube007";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card064";
	n.score = 64;
	n.background = "Background_005";
	n.number = 5;
	n.height = 3f;
	n.target = 1630;
	n.startblock = "StartBlock05";
	n.revive = "Cube019";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card065";
	n.score = 65;
	n.background = "Background_003";
	n.number = 5;
	n.height = 3f;
	n.target = 1640;
	n.startblock = "StartBlock03";
	n.revive = "Cube004";
	n.bonus = 1;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card066";
	n.score = 66;
	n.background = "Background_004";
	n.number = 5;
	n.height = 3f;
	n.target = 1700;
	n.startblock = "StartBlock04";
	n.revive = "Cube015";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card067";
	n.score = 67;
	n.background = "Background_005";
	n.number = 5;
	n.height = 3f;
	n.target = 1710;
	n.startblock = "StartBlock05";
	n.revive = "Cube019";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card068";
	n.score = 68;
	n.background = "Background_006";
	n.number = 5;
	n.height = 3f;
	n.target = 1720;
	n.startblock = "StartBlock06";
	n.revive = "Cube023";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card069";
	n.score = 69;
	n.background = "Background_003";
	n.number = 5;
	n.height = 3f;
	n.target = 1730;
	n.startblock = "StartBlock03";
	n.revive = "Cube011";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card070";
	n.score = 70;
	n.background = "Background_001";
	n.number = 5;
	n.height = 3f;
	n.target = 1740;
	n.startblock = "StartBlock01";
	n.revive = "Cube004";
	n.bonus = 1;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card071";
	n.score = 71;
	n.background = "Background_002";
	n.number = 5;
	n.height = 3f;
	n.target = 1800;
	n.startblock = "StartBlock02";
	n.revive = "Cube007";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card072";
	n.score = 72;
	n.background = "Background_003";
	n.number = 5;
	n.height = 3f;
	n.target = 1810;
	n.startblock = "StartBlock03";
	n.revive = "Cube011";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card073";
	n.score = 73;
	n.background = "Background_004";
	n.number = 5;
	n.height = 3f;
	n.target = 1820;
	n.startblock = "StartBlock04";
	n.revive = "Cube015";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card074";
	n.score = 74;
	n.background = "Background_002";
	n.number = 5;
	n.height = 3f;
	n.target = 1830;
	n.startblock = "StartBlock02";
	n.revive = "Cube007";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card075";
	n.score = 75;
	n.background = "Background_005";
	n.number = 5;
	n.height = 3f;
	n.target = 1840;
	n.startblock = "StartBlock05";
	n.revive = "Cube004";
	n.bonus = 1;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card076";
	n.score = 76;
	n.background = "Background_006";
	n.number = 5;
	n.height = 3f;
	n.target = 1900;
	n.startblock = "StartBlock06";
	n.revive = "Cube023";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card077";
	n.score = 77;
	n.background = "Background_001";
	n.number = 5;
	n.height = 3f;
	n.target = 1910;
	n.startblock = "StartBlock01";
	n.revive = "Cube003";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card078";
	n.score = 78;
	n.background = "Background_002";
	n.number = 5;
	n.height = 3f;
	n.target = 1920;
	n.startblock = "StartBlock02";
	n.revive = "Cube007";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card079";
	n.score = 79;
	n.background = "Background_006";
	n.number = 5;
	n.height = 3f;
	n.target = 1930;
	n.startblock = "StartBlock06";
	n.revive = "Cube023";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card080";
	n.score = 80;
	n.background = "Background_003";
	n.number = 5;
	n.height = 3f;
	n.target = 1940;
	n.startblock = "StartBlock03";
	n.revive = "Cube004";
	n.bonus = 1;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card081";
	n.score = 81;
	n.background = "Background_004";
	n.number = 5;
	n.height = 3f;
	n.target = 2000;
	n.startblock = "StartBlock04";
	n.revive = "Cube015";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card082";
	n.score = 82;
	n.background = "Background_001";
	n.number = 5;
	n.height = 3f;
	n.target = 2010;
	n.startblock = "StartBlock01";
	n.revive = "Cube003";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card083";
	n.score = 83;
	n.background = "Background_002";
	n.number = 5;
	n.height = 3f;
	n.target = 2020;
	n.startblock = "StartBlock02";
	n.revive = "Cube007";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card084";
	n.score = 84;
	n.background = "Background_003";
	n.number = 5;
	n.height = 3f;
	n.target = 2030;
	n.startblock = "StartBlock03";
	n.revive = "Cube011";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card085";
	n.score = 85;
	n.background = "Background_004";
	n.number = 5;
	n.height = 3f;
	n.target = 2040;
	n.startblock = "StartBlock04";
	n.revive = "Cube004";
	n.bonus = 1;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card086";
	n.score = 86;
	n.background = "Background_001";
	n.number = 5;
	n.height = 3f;
	n.target = 2100;
	n.startblock = "StartBlock01";
	n.revive = "Cube003";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card087";
	n.score = 87;
	n.background = "Background_005";
	n.number = 5;
	n.height = 3f;
	n.target = 2110;
	n.startblock = "StartBlock05";
	n.revive = "Cube019";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card088";
	n.score = 88;
	n.background = "Background_006";
	n.number = 5;
	n.height = 3f;
	n.target = 2120;
	n.startblock = "StartBlock06";
	n.revive = "Cube023";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card089";
	n.score = 89;
	n.background = "Background_001";
	n.number = 5;
	n.height = 3f;
	n.target = 2130;
	n.startblock = "StartBlock01";
	n.revive = "Cube003";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card090";
	n.score = 90;
	n.background = "Background_002";
	n.number = 5;
	n.height = 3f;
	n.target = 2140;
	n.startblock = "StartBlock02";
	n.revive = "Cube004";
	n.bonus = 1;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card091";
	n.score = 91;
	n.background = "Background_005";
	n.number = 5;
	n.height = 3f;
	n.target = 2200;
	n.startblock = "StartBlock05";
	n.revive = "Cube019";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card092";
	n.score = 92;
	n.background = "Background_003";
	n.number = 5;
	n.height = 3f;
	n.target = 2210;
	n.startblock = "StartBlock03";
	n.revive = "Cube011";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card093";
	n.score = 93;
	n.background = "Background_004";
	n.number = 5;
	n.height = 3f;
	n.target = 2220;
	n.startblock = "StartBlock04";
	n.revive = "Cube015";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card094";
	n.score = 94;
	n.background = "Background_005";
	n.number = 5;
	n.height = 3f;
	n.target = 2230;
	n.startblock = "StartBlock05";
	n.revive = "Cube019";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card095";
	n.score = 95;
	n.background = "Background_006";
	n.number = 5;
	n.height = 3f;
	n.target = 2240;
	n.startblock = "StartBlock06";
	n.revive = "Cube004";
	n.bonus = 1;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card096";
	n.score = 96;
	n.background = "Background_003";
	n.number = 5;
	n.height = 3f;
	n.target = 2300;
	n.startblock = "StartBlock03";
	n.revive = "Cube011";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card097";
	n.score = 97;
	n.background = "Background_001";
	n.number = 5;
	n.height = 3f;
	n.target = 2310;
	n.startblock = "StartBlock01";
	n.revive = "Cube003";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card098";
	n.score = 98;
	n.background = "Background_002";
	n.number = 5;
	n.height = 3f;
	n.target = 2320;
	n.startblock = "StartBlock02";
	n.revive = "Cube007";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	n = new GameCardHardTemplate();
	n.key = "Card099";
	n.score = 99;
	n.background = "Background_003";
	n.number = 5;
	n.height = 3f;
	n.target = 2330;
	n.startblock = "StartBlock03";
	n.revive = "Cube011";
	n.bonus = 0;
	GameCardHardTemplate.msData.Add(n.key, n);
	
	// Last row. No key past Card100 exists, so Tem("Card101") returns null and Lis("Card101")
	// returns an empty list.
	n = new GameCardHardTemplate();
	n.key = "Card100";
	n.score = 100;
	n.background = "Background_004";
	n.number = 5;
	n.height = 3f;
	n.target = 2340;
	n.startblock = "StartBlock04";
	n.revive = "Cube004";
	// Card100 is the twentieth row with bonus set to 1.
	n.bonus = 1;
	GameCardHardTemplate.msData.Add(n.key, n);
	
        }
        // Reached on every call, whether this call did the filling or not. It returns the field
        // itself, not a copy.
        return msData;
    }
    /// <summary>
    /// Looks up one record by the exact key formed by joining the arguments with ':' and no
    /// trailing separator. Tem("Card042") finds Card042, while Tem("Card", "042") builds 'Card:042'
    /// and returns null. A key not in the table gives null rather than an exception, so callers
    /// must check the result. Unlike Lis, at least one argument is needed: an empty call fails on
    /// keys[0] with IndexOutOfRangeException.
    /// </summary>
    public static GameCardHardTemplate Tem(params object[] keys)
    {
        // Fills the table on first use, as Lis does.
        Dic();
        // Seeds the builder with the first argument; if that argument is null, ToString throws
        // NullReferenceException.
        StringBuilder strb = new StringBuilder(keys[0].ToString());
        if ( keys.Length > 1 )
        {
            // A separator goes before each later argument only, so a single-argument key gets no
            // ':' and can equal a stored key.
            for ( int i = 1 ; i < keys.Length ; i++ )
            {
                // Example: Tem("A", 1, "B") builds 'A:1:B'; numbers pass through ToString.
                strb.Append(':').Append(keys[i].ToString());
            }
        }
        GameCardHardTemplate com;
        // TryGetValue does one hashed lookup with the default string comparer, which is
        // case-sensitive, so 'card042' misses.
        if ( GameCardHardTemplate.msData.TryGetValue(strb.ToString(), out com) )
        {
            // Returns the stored object itself; any field set on it persists for every later
            // lookup.
            return com;
        }
        // Null is also the result when the text lacks the exact form, such as Tem(42), which
        // builds '42' and misses Card042.
        return null;
    }
    /// <summary>
    /// Created empty when the class is first used and filled only by Dic. Being protected static,
    /// it is one table shared by every caller and any subclass.
    /// </summary>
    protected static Dictionary<string, GameCardHardTemplate> msData = new Dictionary<string, GameCardHardTemplate>();
    /// <summary>
    /// Set to true on Dic's first run and never reset here, so the rows are never added twice.
    /// </summary>
    protected static bool msIsInit = false;
}
