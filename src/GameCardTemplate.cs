/*
 * Builds a fixed table of 101 card templates, keyed Card000 through Card100, the first time any
 * lookup runs, and answers queries against it. Dic fills the shared static dictionary once,
 * guarded by the static init flag, and returns it. Lis and Tem each call Dic first, so no caller
 * has to initialise anything itself. Tem joins its arguments with colons into one exact key and
 * returns a single template or null. Lis joins them into a colon-terminated prefix and returns
 * every template whose key, plus a trailing colon, starts with it. All three hand out the stored
 * instances themselves, not copies.
 */
using System.Collections.Generic;
using System.Text;

/// <summary>
/// One row of the card table: plain public fields and no constructor logic, so every row is built
/// by assigning its fields one at a time. The static members hold the table itself. The dictionary
/// and its init flag are protected and static, so a derived class shares this same single table and
/// flag rather than getting its own. The fields are mutable and the table hands out its stored
/// instances. Changing a field on a returned template therefore changes what every later lookup
/// returns for that key.
/// </summary>
public class GameCardTemplate
{
    /// <summary>
    /// 卡片ID
    /// </summary>
    public string key;

    /// <summary>
    /// 星卡的成绩得分设置
    /// </summary>
    public int score;

    /// <summary>
    /// 星卡背景
    /// </summary>
    public string background;

    /// <summary>
    /// 盖住海洋的柱子数量
    /// </summary>
    public int number;

    /// <summary>
    /// 调整的高度
    /// </summary>
    public float height;

    /// <summary>
    /// 星卡挑战要求的达成目标
    /// </summary>
    public int target;

    /// <summary>
    /// 星卡的开始点
    /// </summary>
    public string startblock;

    /// <summary>
    /// 星卡的复苏相机目标
    /// </summary>
    public string revive;

    /// <summary>
    /// 星卡的奖励数量
    /// </summary>
    public int bonus;

    /// <summary>
    /// 同类型模板匹配
    /// </summary>
    /// <param name="keys"></param>
    /// <returns></returns>
    public static List<GameCardTemplate> Lis(params object[] keys)
    {
        // Dic is called here only for its side effect, so the table is filled before the scan
        // below. Its return value is ignored because the scan reads msData directly.
        Dic();
        // Starting empty means a call with no arguments leaves findKey empty. Every string starts
        // with the empty string, so the scan then returns all 101 templates.
        var findKey = "";
        foreach (object obj in keys)
        {
            // Each argument is turned into text with ToString and followed by a colon.
            // Lis("Card007") builds "Card007:" and Lis("Card", 7) builds "Card:7:". A null
            // argument has no ToString to call and throws NullReferenceException, so every
            // argument must be non-null.
            findKey = findKey + obj.ToString() + ":";
        }
        // A new list is made on every call, so the caller owns it and may sort or trim it freely.
        // The templates inside it are still the shared table entries.
        List<GameCardTemplate> list = new List<GameCardTemplate>();
        // The scan visits every entry, so each call costs time in proportion to the table size,
        // 101 entries here. Results come out in the dictionary's enumeration order, which
        // Dictionary does not document as insertion order. A caller that needs cards in key order
        // has to sort the list itself.
        foreach (KeyValuePair<string, GameCardTemplate> keyValuePair in msData)
        {
            // A colon is appended to each stored key before the prefix test, so matches stop at a
            // whole segment. "Card01:" does not match "Card010:" because the seventh character
            // differs, whereas a bare "Card01" prefix would match Card010 to Card019. No key in
            // this table contains a colon. As a result, one argument matches at most its exact
            // key, and two or more arguments match nothing.
            if ((keyValuePair.Key.ToString() + ":").StartsWith(findKey))
            {
                // The value added is the stored template itself, so the list and the table share
                // these instances.
                list.Add(keyValuePair.Value);
            }
        }
        // No match gives an empty list, never null, so callers can test Count without a null
        // check.
        return list;
    }

    /// <summary>
    /// 以字典格式返回数据模板，key为本地化的表格字符串
    /// </summary>
    /// <returns>以字典格式返回数据模板，key为本地化的表格字符串Key</returns>
    public static Dictionary<string, GameCardTemplate> Dic()
    {
        // Dic is the only place rows are added, and every lookup path goes through it, so the
        // table is built lazily on first use. The first call pays for all 101 allocations and Add
        // calls. Every later call skips straight to the return. Nothing in this class sets the
        // flag back to false, so the block runs at most once for the life of the static fields.
        if (!msIsInit)
        {
            // The flag is raised before any row is added, not after. If an Add below throws, later
            // calls see the flag already true. They would then return only the rows added before
            // the throw, without running this block again.
            msIsInit = true;
            // Each row follows the same three steps: allocate a new template, assign all nine
            // fields, then Add it under its own key. Card000 matches Card001 in every field except
            // target, which is 120 against 180.
            GameCardTemplate semTemplate = new GameCardTemplate();
            // Keys are the text Card plus a three-digit, zero-padded number, from Card000 to
            // Card100 with no gaps. Each row is stored under its own key field, so within a row
            // the field and the dictionary key are the same string.
            semTemplate.key = "Card000";
            // Card000 and Card001 both have score 1, so score alone does not identify a card. Only
            // key is unique.
            semTemplate.score = 1;
            // Background_001 opens the table. The background digit is repeated in the startblock
            // of the same row, here StartBlock01.
            semTemplate.background = "Background_001";
            // Every row in this table sets number to 4 and height to 2.5f. Neither value varies
            // from card to card, so a change meant for one card has to be made in that card's row
            // only.
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            // 120 is the smallest target in the table. Card000 is the only row below Card001's
            // 180.
            semTemplate.target = 120;
            semTemplate.startblock = "StartBlock01";
            semTemplate.revive = "Cube003";
            // Card000 gets bonus 0 even though 0 is a multiple of seven. The seven-row cycle that
            // marks bonus rows effectively starts at Card001.
            semTemplate.bonus = 0;
            // Add, not the indexer, is used, so a repeated key throws ArgumentException instead of
            // silently replacing the earlier row. Each new row needs a key not already used above
            // it.
            msData.Add(semTemplate.key, semTemplate);
            // A fresh instance is needed for every row because the dictionary stores the
            // reference. Reusing the previous object would overwrite the fields of the row already
            // stored. It would then try to store that same object again under a second key.
            semTemplate = new GameCardTemplate();
            // From Card001 onward, background, start block and revive follow a seven-row cycle
            // chosen by the card number mod 7. Remainders 1 to 6 give
            // Background_001/StartBlock01/Cube003 through Background_006/StartBlock06/Cube023.
            // Remainder 0 gives Background_003/StartBlock03/Cube004 with bonus 1. For example,
            // Card050 is 50 mod 7 = 1, so it has Background_001, StartBlock01 and Cube003.
            semTemplate.key = "Card001";
            // score equals the card number for every card from Card001 to Card100, so it runs 1 to
            // 100 in step with the key.
            semTemplate.score = 1;
            semTemplate.background = "Background_001";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            // target never decreases as the card number rises. Card001 to Card004 go up by 10
            // each: 180, 190, 200, 210.
            semTemplate.target = 180;
            semTemplate.startblock = "StartBlock01";
            semTemplate.revive = "Cube003";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card002";
            semTemplate.score = 2;
            semTemplate.background = "Background_002";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 190;
            semTemplate.startblock = "StartBlock02";
            // Outside the bonus rows, revive follows the start block. StartBlock01 pairs with
            // Cube003, 02 with Cube007, 03 with Cube011, 04 with Cube015, 05 with Cube019 and 06
            // with Cube023. Bonus rows share StartBlock03 with the Cube011 rows but use Cube004,
            // so revive cannot be worked out from startblock alone.
            semTemplate.revive = "Cube007";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card003";
            semTemplate.score = 3;
            semTemplate.background = "Background_003";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 200;
            semTemplate.startblock = "StartBlock03";
            semTemplate.revive = "Cube011";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card004";
            semTemplate.score = 4;
            semTemplate.background = "Background_004";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 210;
            semTemplate.startblock = "StartBlock04";
            semTemplate.revive = "Cube015";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card005";
            semTemplate.score = 5;
            semTemplate.background = "Background_005";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            // From Card005 to Card034, target climbs by 10 per card inside each block of five
            // cards starting at a multiple of five. Card005 to Card009 give 240 to 280, and
            // Card010 to Card014 give 320 to 360. The step into a new block is 30 at Card005 (210
            // to 240) and 40 at Card010 (280 to 320).
            semTemplate.target = 240;
            semTemplate.startblock = "StartBlock05";
            semTemplate.revive = "Cube019";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card006";
            semTemplate.score = 6;
            semTemplate.background = "Background_006";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 250;
            semTemplate.startblock = "StartBlock06";
            semTemplate.revive = "Cube023";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card007";
            semTemplate.score = 7;
            // Bonus rows reuse Background_003 and StartBlock03. Rows such as Card003 and Card007
            // cannot be told apart by background or start block; only revive and bonus differ.
            semTemplate.background = "Background_003";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 260;
            semTemplate.startblock = "StartBlock03";
            semTemplate.revive = "Cube004";
            // bonus is 1 only on cards whose number is a non-zero multiple of seven, Card007,
            // Card014 and so on through Card098. That makes fourteen rows in all; every other row
            // has 0.
            semTemplate.bonus = 1;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card008";
            semTemplate.score = 8;
            // Card008 restarts the cycle with the same background, start block and revive as
            // Card001. Only key, score and target differ.
            semTemplate.background = "Background_001";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 270;
            semTemplate.startblock = "StartBlock01";
            semTemplate.revive = "Cube003";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card009";
            semTemplate.score = 9;
            semTemplate.background = "Background_002";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 280;
            semTemplate.startblock = "StartBlock02";
            semTemplate.revive = "Cube007";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card010";
            semTemplate.score = 10;
            semTemplate.background = "Background_003";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 320;
            semTemplate.startblock = "StartBlock03";
            semTemplate.revive = "Cube011";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card011";
            semTemplate.score = 11;
            semTemplate.background = "Background_004";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 330;
            semTemplate.startblock = "StartBlock04";
            semTemplate.revive = "Cube015";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card012";
            semTemplate.score = 12;
            semTemplate.background = "Background_005";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 340;
            semTemplate.startblock = "StartBlock05";
            semTemplate.revive = "Cube019";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card013";
            semTemplate.score = 13;
            semTemplate.background = "Background_006";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 350;
            semTemplate.startblock = "StartBlock06";
            semTemplate.revive = "Cube023";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card014";
            semTemplate.score = 14;
            semTemplate.background = "Background_003";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 360;
            semTemplate.startblock = "StartBlock03";
            semTemplate.revive = "Cube004";
            semTemplate.bonus = 1;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card015";
            semTemplate.score = 15;
            semTemplate.background = "Background_001";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            // Card015 opens a new block at 420, 60 above Card014's 360. The same jump of 60
            // separates the last card of each block from the first card of the next one, through
            // Card035.
            semTemplate.target = 420;
            semTemplate.startblock = "StartBlock01";
            semTemplate.revive = "Cube003";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card016";
            semTemplate.score = 16;
            semTemplate.background = "Background_002";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 430;
            semTemplate.startblock = "StartBlock02";
            semTemplate.revive = "Cube007";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card017";
            semTemplate.score = 17;
            semTemplate.background = "Background_003";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 440;
            semTemplate.startblock = "StartBlock03";
            semTemplate.revive = "Cube011";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card018";
            semTemplate.score = 18;
            semTemplate.background = "Background_004";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 450;
            semTemplate.startblock = "StartBlock04";
            semTemplate.revive = "Cube015";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card019";
            semTemplate.score = 19;
            semTemplate.background = "Background_005";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 460;
            semTemplate.startblock = "StartBlock05";
            semTemplate.revive = "Cube019";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card020";
            semTemplate.score = 20;
            semTemplate.background = "Background_006";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 520;
            semTemplate.startblock = "StartBlock06";
            semTemplate.revive = "Cube023";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card021";
            semTemplate.score = 21;
            semTemplate.background = "Background_003";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 530;
            semTemplate.startblock = "StartBlock03";
            semTemplate.revive = "Cube004";
            semTemplate.bonus = 1;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card022";
            semTemplate.score = 22;
            semTemplate.background = "Background_001";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 540;
            semTemplate.startblock = "StartBlock01";
            semTemplate.revive = "Cube003";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card023";
            semTemplate.score = 23;
            semTemplate.background = "Background_002";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 550;
            semTemplate.startblock = "StartBlock02";
            semTemplate.revive = "Cube007";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card024";
            semTemplate.score = 24;
            semTemplate.background = "Background_003";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 560;
            semTemplate.startblock = "StartBlock03";
            semTemplate.revive = "Cube011";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card025";
            semTemplate.score = 25;
            semTemplate.background = "Background_004";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 620;
            semTemplate.startblock = "StartBlock04";
            semTemplate.revive = "Cube015";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card026";
            semTemplate.score = 26;
            semTemplate.background = "Background_005";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 630;
            semTemplate.startblock = "StartBlock05";
            semTemplate.revive = "Cube019";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card027";
            semTemplate.score = 27;
            semTemplate.background = "Background_006";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 640;
            semTemplate.startblock = "StartBlock06";
            semTemplate.revive = "Cube023";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card028";
            semTemplate.score = 28;
            semTemplate.background = "Background_003";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 650;
            semTemplate.startblock = "StartBlock03";
            semTemplate.revive = "Cube004";
            semTemplate.bonus = 1;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card029";
            semTemplate.score = 29;
            semTemplate.background = "Background_001";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 660;
            semTemplate.startblock = "StartBlock01";
            semTemplate.revive = "Cube003";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card030";
            semTemplate.score = 30;
            semTemplate.background = "Background_002";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 720;
            semTemplate.startblock = "StartBlock02";
            semTemplate.revive = "Cube007";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card031";
            semTemplate.score = 31;
            semTemplate.background = "Background_003";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 730;
            semTemplate.startblock = "StartBlock03";
            semTemplate.revive = "Cube011";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card032";
            semTemplate.score = 32;
            semTemplate.background = "Background_004";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 740;
            semTemplate.startblock = "StartBlock04";
            semTemplate.revive = "Cube015";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card033";
            semTemplate.score = 33;
            semTemplate.background = "Background_005";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 750;
            semTemplate.startblock = "StartBlock05";
            semTemplate.revive = "Cube019";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card034";
            semTemplate.score = 34;
            semTemplate.background = "Background_006";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 760;
            semTemplate.startblock = "StartBlock06";
            semTemplate.revive = "Cube023";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card035";
            semTemplate.score = 35;
            semTemplate.background = "Background_003";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            // Card035 to Card039 all use 820. This is the first run in which target stays flat
            // across consecutive cards.
            semTemplate.target = 820;
            semTemplate.startblock = "StartBlock03";
            semTemplate.revive = "Cube004";
            semTemplate.bonus = 1;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card036";
            semTemplate.score = 36;
            semTemplate.background = "Background_001";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 820;
            semTemplate.startblock = "StartBlock01";
            semTemplate.revive = "Cube003";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card037";
            semTemplate.score = 37;
            semTemplate.background = "Background_002";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 820;
            semTemplate.startblock = "StartBlock02";
            semTemplate.revive = "Cube007";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card038";
            semTemplate.score = 38;
            semTemplate.background = "Background_003";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 820;
            semTemplate.startblock = "StartBlock03";
            semTemplate.revive = "Cube011";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card039";
            semTemplate.score = 39;
            semTemplate.background = "Background_004";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 820;
            semTemplate.startblock = "StartBlock04";
            semTemplate.revive = "Cube015";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card040";
            semTemplate.score = 40;
            semTemplate.background = "Background_005";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            // From Card040, target stays flat across each run of ten cards and rises by 60 at
            // every multiple of ten. It is 880 for Card040 to Card049, 940 from Card050, 1000 from
            // Card060, and so on up to 1180 for Card090 to Card099.
            semTemplate.target = 880;
            semTemplate.startblock = "StartBlock05";
            semTemplate.revive = "Cube019";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card041";
            semTemplate.score = 41;
            semTemplate.background = "Background_006";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 880;
            semTemplate.startblock = "StartBlock06";
            semTemplate.revive = "Cube023";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card042";
            semTemplate.score = 42;
            semTemplate.background = "Background_003";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 880;
            semTemplate.startblock = "StartBlock03";
            semTemplate.revive = "Cube004";
            semTemplate.bonus = 1;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card043";
            semTemplate.score = 43;
            semTemplate.background = "Background_001";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 880;
            semTemplate.startblock = "StartBlock01";
            semTemplate.revive = "Cube003";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card044";
            semTemplate.score = 44;
            semTemplate.background = "Background_002";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 880;
            semTemplate.startblock = "StartBlock02";
            semTemplate.revive = "Cube007";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card045";
            semTemplate.score = 45;
            semTemplate.background = "Background_003";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 880;
            semTemplate.startblock = "StartBlock03";
            semTemplate.revive = "Cube011";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card046";
            semTemplate.score = 46;
            semTemplate.background = "Background_004";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 880;
            semTemplate.startblock = "StartBlock04";
            semTemplate.revive = "Cube015";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card047";
            semTemplate.score = 47;
            semTemplate.background = "Background_005";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 880;
            semTemplate.startblock = "StartBlock05";
            semTemplate.revive = "Cube019";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card048";
            semTemplate.score = 48;
            semTemplate.background = "Background_006";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 880;
            semTemplate.startblock = "StartBlock06";
            semTemplate.revive = "Cube023";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card049";
            semTemplate.score = 49;
            semTemplate.background = "Background_003";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 880;
            semTemplate.startblock = "StartBlock03";
            semTemplate.revive = "Cube004";
            semTemplate.bonus = 1;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card050";
            semTemplate.score = 50;
            semTemplate.background = "Background_001";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 940;
            semTemplate.startblock = "StartBlock01";
            semTemplate.revive = "Cube003";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card051";
            semTemplate.score = 51;
            semTemplate.background = "Background_002";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 940;
            semTemplate.startblock = "StartBlock02";
            semTemplate.revive = "Cube007";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card052";
            semTemplate.score = 52;
            semTemplate.background = "Background_003";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 940;
            semTemplate.startblock = "StartBlock03";
            semTemplate.revive = "Cube011";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card053";
            semTemplate.score = 53;
            semTemplate.background = "Background_004";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 940;
            semTemplate.startblock = "StartBlock04";
            semTemplate.revive = "Cube015";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card054";
            semTemplate.score = 54;
            semTemplate.background = "Background_005";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 940;
            semTemplate.startblock = "StartBlock05";
            semTemplate.revive = "Cube019";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card055";
            semTemplate.score = 55;
            semTemplate.background = "Background_006";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 940;
            semTemplate.startblock = "StartBlock06";
            semTemplate.revive = "Cube023";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card056";
            semTemplate.score = 56;
            semTemplate.background = "Background_003";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 940;
            semTemplate.startblock = "StartBlock03";
            semTemplate.revive = "Cube004";
            semTemplate.bonus = 1;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card057";
            semTemplate.score = 57;
            semTemplate.background = "Background_001";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 940;
            semTemplate.startblock = "StartBlock01";
            semTemplate.revive = "Cube003";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card058";
            semTemplate.score = 58;
            semTemplate.background = "Background_002";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 940;
            semTemplate.startblock = "StartBlock02";
            semTemplate.revive = "Cube007";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card059";
            semTemplate.score = 59;
            semTemplate.background = "Background_003";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 940;
            semTemplate.startblock = "StartBlock03";
            semTemplate.revive = "Cube011";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card060";
            semTemplate.score = 60;
            semTemplate.background = "Background_004";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 1000;
            semTemplate.startblock = "StartBlock04";
            semTemplate.revive = "Cube015";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card061";
            semTemplate.score = 61;
            semTemplate.background = "Background_005";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 1000;
            semTemplate.startblock = "StartBlock05";
            semTemplate.revive = "Cube019";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card062";
            semTemplate.score = 62;
            semTemplate.background = "Background_006";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 1000;
            semTemplate.startblock = "StartBlock06";
            semTemplate.revive = "Cube023";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card063";
            semTemplate.score = 63;
            semTemplate.background = "Background_003";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 1000;
            semTemplate.startblock = "StartBlock03";
            semTemplate.revive = "Cube004";
            semTemplate.bonus = 1;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card064";
            semTemplate.score = 64;
            semTemplate.background = "Background_001";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 1000;
            semTemplate.startblock = "StartBlock01";
            semTemplate.revive = "Cube003";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card065";
            semTemplate.score = 65;
            semTemplate.background = "Background_002";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 1000;
            semTemplate.startblock = "StartBlock02";
            semTemplate.revive = "Cube007";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card066";
            semTemplate.score = 66;
            semTemplate.background = "Background_003";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 1000;
            semTemplate.startblock = "StartBlock03";
            semTemplate.revive = "Cube011";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card067";
            semTemplate.score = 67;
            semTemplate.background = "Background_004";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 1000;
            semTemplate.startblock = "StartBlock04";
            semTemplate.revive = "Cube015";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card068";
            semTemplate.score = 68;
            semTemplate.background = "Background_005";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 1000;
            semTemplate.startblock = "StartBlock05";
            semTemplate.revive = "Cube019";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card069";
            semTemplate.score = 69;
            semTemplate.background = "Background_006";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 1000;
            semTemplate.startblock = "StartBlock06";
            semTemplate.revive = "Cube023";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card070";
            semTemplate.score = 70;
            semTemplate.background = "Background_003";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 1060;
            semTemplate.startblock = "StartBlock03";
            semTemplate.revive = "Cube004";
            semTemplate.bonus = 1;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card071";
            semTemplate.score = 71;
            semTemplate.background = "Background_001";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 1060;
            semTemplate.startblock = "StartBlock01";
            semTemplate.revive = "Cube003";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card072";
            semTemplate.score = 72;
            semTemplate.background = "Background_002";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 1060;
            semTemplate.startblock = "StartBlock02";
            semTemplate.revive = "Cube007";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card073";
            semTemplate.score = 73;
            semTemplate.background = "Background_003";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 1060;
            semTemplate.startblock = "StartBlock03";
            semTemplate.revive = "Cube011";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card074";
            semTemplate.score = 74;
            semTemplate.background = "Background_004";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 1060;
            semTemplate.startblock = "StartBlock04";
            semTemplate.revive = "Cube015";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card075";
            semTemplate.score = 75;
            semTemplate.background = "Background_005";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 1060;
            semTemplate.startblock = "StartBlock05";
            semTemplate.revive = "Cube019";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card076";
            semTemplate.score = 76;
            semTemplate.background = "Background_006";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 1060;
            semTemplate.startblock = "StartBlock06";
            semTemplate.revive = "Cube023";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card077";
            semTemplate.score = 77;
            semTemplate.background = "Background_003";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 1060;
            semTemplate.startblock = "StartBlock03";
            semTemplate.revive = "Cube004";
            semTemplate.bonus = 1;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card078";
            semTemplate.score = 78;
            semTemplate.background = "Background_001";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 1060;
            semTemplate.startblock = "StartBlock01";
            semTemplate.revive = "Cube003";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card079";
            semTemplate.score = 79;
            semTemplate.background = "Background_002";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 1060;
            semTemplate.startblock = "StartBlock02";
            semTemplate.revive = "Cube007";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card080";
            semTemplate.score = 80;
            semTemplate.background = "Background_003";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 1120;
            semTemplate.startblock = "StartBlock03";
            semTemplate.revive = "Cube011";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card081";
            semTemplate.score = 81;
            semTemplate.background = "Background_004";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 1120;
            semTemplate.startblock = "StartBlock04";
            semTemplate.revive = "Cube015";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card082";
            semTemplate.score = 82;
            semTemplate.background = "Background_005";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 1120;
            semTemplate.startblock = "StartBlock05";
            semTemplate.revive = "Cube019";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card083";
            semTemplate.score = 83;
            semTemplate.background = "Background_006";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 1120;
            semTemplate.startblock = "StartBlock06";
            semTemplate.revive = "Cube023";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card084";
            semTemplate.score = 84;
            semTemplate.background = "Background_003";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 1120;
            semTemplate.startblock = "StartBlock03";
            semTemplate.revive = "Cube004";
            semTemplate.bonus = 1;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card085";
            semTemplate.score = 85;
            semTemplate.background = "Background_001";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 1120;
            semTemplate.startblock = "StartBlock01";
            semTemplate.revive = "Cube003";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card086";
            semTemplate.score = 86;
            semTemplate.background = "Background_002";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 1120;
            semTemplate.startblock = "StartBlock02";
            semTemplate.revive = "Cube007";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card087";
            semTemplate.score = 87;
            semTemplate.background = "Background_003";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 1120;
            semTemplate.startblock = "StartBlock03";
            semTemplate.revive = "Cube011";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card088";
            semTemplate.score = 88;
            semTemplate.background = "Background_004";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 1120;
            semTemplate.startblock = "StartBlock04";
            semTemplate.revive = "Cube015";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card089";
            semTemplate.score = 89;
            semTemplate.background = "Background_005";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 1120;
            semTemplate.startblock = "StartBlock05";
            semTemplate.revive = "Cube019";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card090";
            semTemplate.score = 90;
            semTemplate.background = "Background_006";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 1180;
            semTemplate.startblock = "StartBlock06";
            semTemplate.revive = "Cube023";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card091";
            semTemplate.score = 91;
            semTemplate.background = "Background_003";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 1180;
            semTemplate.startblock = "StartBlock03";
            semTemplate.revive = "Cube004";
            semTemplate.bonus = 1;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card092";
            semTemplate.score = 92;
            semTemplate.background = "Background_001";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 1180;
            semTemplate.startblock = "StartBlock01";
            semTemplate.revive = "Cube003";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card093";
            semTemplate.score = 93;
            semTemplate.background = "Background_002";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 1180;
            semTemplate.startblock = "StartBlock02";
            semTemplate.revive = "Cube007";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card094";
            semTemplate.score = 94;
            semTemplate.background = "Background_003";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 1180;
            semTemplate.startblock = "StartBlock03";
            semTemplate.revive = "Cube011";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card095";
            semTemplate.score = 95;
            semTemplate.background = "Background_004";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 1180;
            semTemplate.startblock = "StartBlock04";
            semTemplate.revive = "Cube015";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card096";
            semTemplate.score = 96;
            semTemplate.background = "Background_005";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 1180;
            semTemplate.startblock = "StartBlock05";
            semTemplate.revive = "Cube019";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card097";
            semTemplate.score = 97;
            semTemplate.background = "Background_006";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 1180;
            semTemplate.startblock = "StartBlock06";
            semTemplate.revive = "Cube023";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card098";
            semTemplate.score = 98;
            semTemplate.background = "Background_003";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 1180;
            semTemplate.startblock = "StartBlock03";
            semTemplate.revive = "Cube004";
            semTemplate.bonus = 1;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card099";
            semTemplate.score = 99;
            semTemplate.background = "Background_001";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            semTemplate.target = 1180;
            // Card099 is the last card of the 1180 run. Its cycle values follow from 99 mod 7 = 1,
            // giving Background_001, StartBlock01 and Cube003.
            semTemplate.startblock = "StartBlock01";
            semTemplate.revive = "Cube003";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
            semTemplate = new GameCardTemplate();
            semTemplate.key = "Card100";
            semTemplate.score = 100;
            semTemplate.background = "Background_002";
            semTemplate.number = 4;
            semTemplate.height = 2.5f;
            // Card100 is the last row and the only card at 1240, 60 above the Card090 run. Its
            // background, start block and revive follow the cycle, since 100 mod 7 = 2 gives
            // Background_002, StartBlock02 and Cube007.
            semTemplate.target = 1240;
            semTemplate.startblock = "StartBlock02";
            semTemplate.revive = "Cube007";
            semTemplate.bonus = 0;
            msData.Add(semTemplate.key, semTemplate);
        }
        // The static dictionary itself is returned, not a copy. A caller that adds, removes or
        // replaces entries changes what Tem and Lis see from then on. Because the filling block
        // only runs while the flag is false, a later call to Dic does not restore removed or
        // replaced rows.
        return msData;
    }

    /// <summary>
    /// 按key查找单个数据模板，多个key以":"连接
    /// </summary>
    /// <returns>找到的数据模板，未找到时返回null</returns>
    public static GameCardTemplate Tem(params object[] keys)
    {
        // result needs no initial value here. TryGetValue below always assigns its out argument,
        // setting it to null when the key is absent.
        GameCardTemplate result;
        // No other code shown here fills msData. Without this call, a first-ever Tem would search
        // an empty dictionary and return null for every key.
        Dic();
        // The first argument seeds the builder with no leading colon. Tem() with no arguments has
        // no keys[0] and throws IndexOutOfRangeException, and a null first argument throws on
        // ToString. At least one non-null argument is therefore required.
        StringBuilder stringBuilder = new StringBuilder(keys[0].ToString());
        // With a single argument the loop is skipped, and the key is that argument's text alone.
        // For example, Tem("Card042") looks up "Card042".
        if (keys.Length > 1)
        {
            for (int i = 1; i < keys.Length; i++)
            {
                // Later arguments are joined with a colon between each pair and none at the end,
                // so Tem("A", "B", "C") looks up "A:B:C". Lis builds the same text but keeps a
                // trailing colon, because it builds a prefix rather than a whole key.
                stringBuilder.Append(":").Append(keys[i].ToString());
            }
        }
        // Lookup uses the dictionary's default string comparer: an exact, case-sensitive, ordinal
        // match with no trimming. "Card007" is found, but "card007", "Card7" and "Card:007" are
        // not. The number 7 passed alone becomes "7", which is not a key either, so numbers must
        // be formatted with the "Card" prefix and three-digit zero padding first.
        // A missing key gives null rather than an exception, so callers must check before
        // reading any field.
        msData.TryGetValue(stringBuilder.ToString(), out result);
        // The returned template is the stored instance, not a copy. Writing to its fields changes
        // that card for every later Dic, Lis or Tem caller.
        return result;
    }
    
    /// <summary>
    /// 模板数据
    /// </summary>
    protected static Dictionary<string, GameCardTemplate> msData = new Dictionary<string, GameCardTemplate>();
    /// <summary>
    /// 模板数据是否已初始化
    /// </summary>
    protected static bool msIsInit = false;
}
