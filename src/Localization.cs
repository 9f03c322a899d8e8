/*
 * Holds the game's UI strings in English and nine other languages, picks one table by a numeric
 * language setting, and pushes the chosen strings and fonts into three Inspector-assigned arrays
 * of TextMeshPro components. StartFromGM must be called first. It finds the ABTests component,
 * fills every table by index, finds the General component and then runs SetLanguage. A string's
 * index is the link between the tables and the component arrays: element i of each component array
 * receives texts[i]. SetLanguage also hands the chosen table to General and starts two
 * one-frame-delayed coroutines that resize three 3D texts and set the title's line spacing.
 */
using UnityEngine;
using TMPro;

public class Localization : MonoBehaviour
{
    /// <summary>
    /// Found by the "general" tag near the end of StartFromGM. SetLanguage reads the language index
    /// and the three font assets from it, so SetLanguage can't run before that lookup.
    /// </summary>
    private General gen_cs;
    /// <summary>
    /// Found by the "abtests" tag at the start of StartFromGM. Its AB_verticalEntry flag swaps the
    /// wording of string 15 in every language.
    /// </summary>
    private ABTests abtests_cs;
    /// <summary>
    /// Slot i gets texts[i] and General's fontAsset3D, and slots left null in the Inspector are
    /// skipped. Slots 36 to 38 are given "+" and resized instead of taking a string.
    /// </summary>
    public TextMeshPro[] texts3D = new TextMeshPro[50];
    /// <summary>
    /// Slot i gets texts[i] and General's fontAsset, and null slots are skipped. All three loops
    /// index texts by the slot number, so these arrays must not be longer than texts.
    /// </summary>
    public TextMeshProUGUI[] textsUGUI = new TextMeshProUGUI[50];
    /// <summary>
    /// Slot i gets texts[i] and General's fontAssetTitle. Slot 0 and slot 6 get extra handling in
    /// SetLanguage.
    /// </summary>
    public TextMeshProUGUI[] textsTitle = new TextMeshProUGUI[50];

    /// <summary>
    /// Starts as the English table. After SetLanguage it refers to the chosen language array
    /// itself, not a copy, and General.texts refers to that same array.
    /// </summary>
    [HideInInspector]
    public string[] texts = new string[50];

    /// <summary>
    /// One table per language, indexed like texts. Indices 36 to 39 and 42 to 49 are never assigned
    /// in any table, so those entries stay null. Indices 18 and 20 keep the English wording in
    /// every table.
    /// </summary>
    string[]
    chineseS = new string[50],
    chineseT = new string[50],
    french = new string[50],
    german = new string[50],
    italian = new string[50],
    japanese = new string[50],
    portuguese = new string[50],
    russian = new string[50],
    spanish = new string[50];
    public void StartFromGM()
    {
        // Must come before the tables are filled, since index 15 of each table depends on this
        // component's flag.
        abtests_cs = GameObject.FindGameObjectWithTag("abtests").GetComponent<ABTests>();
        // English table. Each index has one meaning shared by all languages: 1 is the level label,
        // 7 to 11 are the hold and release tutorial prompts, and 24 to 30 are score bonuses with
        // their points after a newline. The unlock labels use 33, 34, 40 and 41, and 35 holds the
        // wait prompt.
        texts[0] = "PURPLE DIVER";
        texts[1] = "LEVEL";
        texts[2] = "LEVEL\nTUTORIAL";
        texts[3] = "ATTEMPTS";
        texts[4] = "LAST ATTEMPT";
        texts[5] = "ATTEMPT";
        texts[6] = "BONUS LEVEL";
        texts[7] = "Hold to start the jump";
        texts[8] = "Release to take off";
        texts[9] = "Hold to start flipping";
        texts[10] = "Continue to hold";
        texts[11] = "Release to stop flipping";
        texts[12] = "GAIN DEPTH";
        texts[13] = "FLIPS";
        texts[14] = "HIT THE DUCK";
        texts[15] = "ENTRY";
        // The default entry label is replaced when the vertical-entry test variant is on. Each
        // language repeats this check for its own index 15.
        if (abtests_cs.AB_verticalEntry)
        {
            texts[15] = "VERTICAL ENTRY";
        }
        texts[16] = "DUCK DEPTH";
        texts[17] = "MULTITASK";
        texts[18] = "duck\ndepth";
        texts[19] = "touch\ndown";
        texts[20] = "hit\nduck";
        texts[21] = "LEVEL UP!";
        texts[22] = "LEVEL DOWN";
        texts[23] = "TRY AGAIN";
        texts[24] = "DUCK HIT\n+10";
        texts[25] = "LORD OF THE RINGS\n+200";
        texts[26] = "PERFECT ENTRY\n+100";
        texts[27] = "GREAT ENTRY\n+90";
        texts[28] = "TOUCH DOWN\n+100";
        texts[29] = "ON THE FIRST TRY\n+50";
        texts[30] = "PERFECT DUCK HIT\n+50";
        texts[31] = "GOAL";
        texts[32] = "SKIP THIS LEVEL?";
        texts[33] = "Unlock\nat level 15";
        texts[34] = "Unlock\nat level 30";
        texts[40] = "Unlock\nat level 50";
        texts[41] = "Unlock\nat level 100";
        texts[35] = "Wait";

        // The tables are written in mixed index order, but only the index matters. Each table
        // assigns the same set of indices as the English one: 0 to 35, 40 and 41.
        russian[31] = "ЦЕЛЬ";
        russian[32] = "ПРОПУСТИТЬ ЭТОТ УРОВЕНЬ?";
        russian[33] = "Разблокировать\nна ур. 15";
        russian[34] = "Разблокировать\nна ур. 30";
        russian[40] = "Разблокировать\nна ур. 50";
        russian[41] = "Разблокировать\nна ур. 100";
        russian[21] = "НОВЫЙ УРОВЕНЬ!";
        russian[22] = "НА УРОВЕНЬ НИЖЕ";
        russian[23] = "ЕЩЕ РАЗ";
        russian[24] = "ПОПАДАНИЕ В УТКУ\n+10";
        russian[25] = "ВЛАСТЕЛИН КОЛЕЦ\n+200";
        russian[26] = "ИДЕАЛЬНЫЙ ВХОД\n+100";
        russian[27] = "ОТЛИЧНЫЙ ВХОД\n+90";
        russian[29] = "С ПЕРВОЙ ПОПЫТКИ\n+50";
        russian[30] = "ИДЕАЛЬНОЕ ПОПАДАНИЕ В УТКУ\n+50";
        russian[12] = "НАБРАТЬ ГЛУБИНУ";
        russian[13] = "ПЕРЕВОРОТЫ";
        russian[14] = "ПОПАДИТЕ В УТКУ";
        russian[15] = "ВХОД";
        if (abtests_cs.AB_verticalEntry)
        {
            russian[15] = "ВЕРТИКАЛЬНЫЙ ВХОД";
        }
        russian[16] = "ГЛУБИНА ПОГРУЖЕНИЯ УТКИ";
        russian[17] = "НЕСКОЛЬКО ЦЕЛЕЙ";
        russian[19] = "касание\nдна";
        russian[5] = "ПОПЫТКА";
        russian[6] = "ПРИЗОВОЙ УРОВЕНЬ"; 
        russian[7] = "Удерживайте, чтобы приготовиться к прыжку";
        russian[8] = "Отпустите, чтобы прыгнуть";
        russian[9] = "Удерживайте, чтобы начать кувыркаться";
        russian[10] = "Продолжайте удерживать"; 
        russian[11] = "Отпустите, чтобы перестать кувыркаться";
        russian[4] = "ПОСЛЕДНЯЯ ПОПЫТКА";
        russian[0] = "PURPLE DIVER";
        russian[1] = "УРОВЕНЬ";
        russian[2] = "УРОВЕНЬ\nОБУЧЕНИЕ";
        russian[3] = "ПОПЫТКИ";
        russian[18] = "duck\ndepth";
        russian[20] = "hit\nduck";
        russian[28] = "КАСАНИЕ ДНА\n+100";
        russian[35] = "Ждите";

        chineseS[31] = "目标";
        chineseS[32] = "跳过此关？";
        chineseS[33] = "第15关解锁";
        chineseS[34] = "第30关解锁";
        chineseS[40] = "第50关解锁";
        chineseS[41] = "第100关解锁";
        chineseS[21] = "升级！";
        chineseS[22] = "降级";
        chineseS[23] = "再试一次";
        chineseS[24] = "触到了鸭子\n+10";
        chineseS[25] = "指环王\n+200";
        chineseS[26] = "完美入水\n+100";
        chineseS[27] = "上佳入水\n+90";
        chineseS[29] = "一次成功\n+50";
        chineseS[30] = "完美触碰鸭子\n+50";
        chineseS[12] = "获得深度";
        chineseS[13] = "翻转";
        chineseS[14] = "触碰鸭子";
        chineseS[15] = "入水";
        if (abtests_cs.AB_verticalEntry)
        {
            chineseS[15] = "垂直入口";
        }
        chineseS[16] = "鸭子深度";
        chineseS[17] = "多项目标";
        chineseS[19] = "触地";
        chineseS[5] = "尝试";
        chineseS[6] = "奖励关卡";
        chineseS[7] = "按住即可开始跳跃";
        chineseS[8] = "松开即可起跳";
        chineseS[9] = "按住即可开始翻转";
        chineseS[10] = "继续按住";
        chineseS[11] = "松开即可停止翻转";
        chineseS[4] = "最后一次尝试";
        chineseS[0] = "紫色跳水员";
        chineseS[1] = "升级";
        chineseS[2] = "教程";
        chineseS[3] = "尝试";
        chineseS[18] = "duck\ndepth";
        chineseS[20] = "hit\nduck";
        chineseS[28] = "触地\n+100";
        chineseS[35] = "等待";

        chineseT[31] = "目標";
        chineseT[32] = "要跳過這一關嗎？";
        chineseT[33] = "達到第 15 關即可解鎖";
        chineseT[34] = "達到第 30 關即可解鎖";
        chineseT[40] = "達到第 50 關即可解鎖";
        chineseT[41] = "達到第 100 關即可解鎖";
        chineseT[21] = "升級！";
        chineseT[22] = "降級";
        chineseT[23] = "再試一次";
        chineseT[24] = "打到鴨子了\n+10";
        chineseT[25] = "魔戒\n+200";
        chineseT[26] = "完美入水\n+100";
        chineseT[27] = "精彩入水\n+90";
        chineseT[29] = "一發就中\n+50";
        chineseT[30] = "打得好\n+50";
        chineseT[12] = "增加深度";
        chineseT[13] = "空翻";
        chineseT[14] = "擊向鴨子";
        chineseT[15] = "入水";
        if (abtests_cs.AB_verticalEntry)
        {
            chineseT[15] = "垂直入口";
        }
        chineseT[16] = "鴨子所在深度";
        chineseT[17] = "多項任務";
        chineseT[19] = "向下觸地";
        chineseT[5] = "嘗試";
        chineseT[6] = "加碼關卡"; 
        chineseT[7] = "長按開始跳躍";
        chineseT[8] = "放開起飛";
        chineseT[9] = "長按開始空翻";
        chineseT[10] = "繼續長按"; 
        chineseT[11] = "放開以停止空翻";
        chineseT[4] = "最後一次嘗試";
        chineseT[0] = "PURPLE DIVER";
        chineseT[1] = "升級";
        chineseT[2] = "教學";
        chineseT[3] = "嘗試";
        chineseT[18] = "duck\ndepth";
        chineseT[20] = "hit\nduck";
        chineseT[28] = "向下觸地\n+100";
        chineseT[35] = "等待";

        french[31] = "OBJECTIF";
        french[32] = "PASSER CE NIVEAU\u00A0?";
        french[33] = "Débloquer au niveau\u00A015";
        french[34] = "Débloquer au niveau\u00A030";
        french[40] = "Débloquer au niveau\u00A050";
        french[41] = "Débloquer au niveau\u00A0100";
        french[21] = "VERS LE NIVEAU SUPÉRIEUR\u00A0!";
        french[22] = "NIVEAU INFÉRIEUR";
        french[23] = "RÉESSAYEZ";
        french[24] = "CANARD TOUCHÉ\n+10";
        french[25] = "SEIGNEUR DES ANNEAUX\n+200";
        french[26] = "PLONGEON PARFAIT\n+100";
        french[27] = "PLONGEON GÉNIAL\n+90";
        french[29] = "DU PREMIER COUP\n+50";
        french[30] = "TIR PARFAIT DU CANARD\n+50";
        french[12] = "GAIN DE PROFONDEUR";
        french[13] = "PIROUETTES";
        french[14] = "TOUCHEZ LE CANARD";
        french[15] = "PLONGEON";
        if (abtests_cs.AB_verticalEntry)
        {
            french[15] = "PLONGÉE VERTICALE";
        }
        french[16] = "PROFONDEUR DE CANARD";
        french[17] = "MULTITÂCHES";
        french[19] = "toucher\nle sol";
        french[5] = "TENTATIVE";
        french[6] = "NIVEAU BONUS";
        french[7] = "Maintenir appuyer pour lancer le saut";
        french[8] = "Relâcher pour rebondir";
        french[9] = "Maintenir appuyer pour commencer la pirouette";
        french[10] = "Continuer à appuyer";
        french[11] = "Relâcher pour arrêter la pirouette";
        french[4] = "DERNIÈRE TENTATIVE";
        french[0] = "PLONGEUR POURPRE";
        french[1] = "Niveau";
        french[2] = "TUTORIEL";
        french[3] = "TENTATIVES";
        french[18] = "duck\ndepth";
        french[20] = "hit\nduck";
        french[28] = "TOUCHER LE SOL\n+100";
        french[35] = "Attendre";

        german[31] = "ZIEL";
        german[32] = "DIESES LEVEL ÜBERSPRINGEN?";
        german[33] = "Auf Level 15 freischalten";
        german[34] = "Auf Level 30 freischalten";
        german[40] = "Auf Level 50 freischalten";
        german[41] = "Auf Level 100 freischalten";
        german[21] = "LEVELAUFSTIEG!";
        german[22] = "LEVELABSTIEG";
        german[23] = "ERNEUT VERSUCHEN";
        german[24] = "ENTENTREFFER\n+10";
        german[25] = "HERR DER RINGE\n+200";
        german[26] = "PERFEKTES EINTAUCHEN\n+100";
        german[27] = "GROẞARTIGES EINTAUCHEN\n+90";
        german[29] = "BEIM ERSTEN VERSUCH\n+50";
        german[30] = "PERFEKTER ENTENTREFFER\n+50";
        german[12] = "AN TIEFE GEWINNEN";
        german[13] = "SALTOS";
        german[14] = "TRIFF DIE ENTE";
        german[15] = "EINTAUCHEN";
        if (abtests_cs.AB_verticalEntry)
        {
            german[15] = "VERTIKALE EINTAUCHEN";
        }
        german[16] = "TIEFE DER ENTE";
        german[17] = "MULTITASK";
        german[19] = "Touch-down";
        german[5] = "VERSUCH";
        german[6] = "BONUSLEVEL";
        german[7] = "Halten, um den Sprung zu beginnen";
        german[8] = "Freigeben, um abzuheben";
        german[9] = "Halten zum Wenden";
        german[10] = "Weiter halten";
        german[11] = "Freigeben, um Saltos zu stoppen";
        german[4] = "LETZTER VERSUCH";
        german[0] = "LILA TAUCHER";
        german[1] = "Level";
        german[2] = "ANLEITUNG";
        german[3] = "VERSUCHE";
        german[18] = "duck\ndepth";
        german[20] = "hit\nduck";
        german[28] = "TOUCH-DOWN\n+100";
        german[35] = "Warten";

        italian[31] = "OBIETTIVO";
        italian[32] = "SALTARE QUESTO LIVELLO?";
        italian[33] = "Sblocca al livello 15";
        italian[34] = "Sblocca al livello 30";
        italian[40] = "Sblocca al livello 50";
        italian[41] = "Sblocca al livello 100";
        italian[21] = "NUOVO LIVELLO!";
        italian[22] = "LIVELLO PRECEDENTE";
        italian[23] = "RIPROVA";
        italian[24] = "ANATRA COLPITA\n+10";
        italian[25] = "IL SIGNORE DEGLI ANELLI\n+200";
        italian[26] = "ENTRATA PERFETTA\n+100";
        italian[27] = "OTTIMA ENTRATA\n+90";
        italian[29] = "AL PRIMO TENTATIVO\n+50";
        italian[30] = "ANATRA COLPITA PERFETTAMENTE\n+50";
        italian[12] = "OTTIENI PROFONDITÀ";
        italian[13] = "SALTI MORTALI";
        italian[14] = "COLPISCI L'ANATRA";
        italian[15] = "ENTRA";
        if (abtests_cs.AB_verticalEntry)
        {
            italian[15] = "ENTRATA VERTICALE";
        }
        italian[16] = "PROFONDITÀ DELL'ANATRA";
        italian[17] = "MULTITASK";
        italian[19] = "tocca\nterra";
        italian[5] = "TENTATIVO";
        italian[6] = "LIVELLO EXTRA";
        italian[7] = "Premi per saltare";
        italian[8] = "Rilascia per prendere il volo";
        italian[9] = "Premi per fare salti mortali";
        italian[10] = "Tieni premuto";
        italian[11] = "Rilascia per terminare i salti mortali";
        italian[4] = "ULTIMO TENTATIVO";
        italian[0] = "TUFFATORE VIOLA";
        italian[1] = "Livello";
        italian[2] = "GUIDA";
        italian[3] = "TENTATIVI";
        italian[18] = "duck\ndepth";
        italian[20] = "hit\nduck";
        italian[28] = "TOCCA TERRA\n+100";
        italian[35] = "Aspettare";

        japanese[31] = "目標";
        japanese[32] = "このレベルをスキップしますか？";
        japanese[33] = "レベル15でアンロック";
        japanese[34] = "レベル30でアンロック";
        japanese[40] = "レベル50でアンロック";
        japanese[41] = "レベル100でアンロック";
        japanese[21] = "レベルアップ！";
        japanese[22] = "レベルダウン";
        japanese[23] = "もう一度試す";
        japanese[24] = "アヒルをヒットしました\n+10";
        japanese[25] = "ロード・オブ・ザ・リング\n+200";
        japanese[26] = "完璧な入水\n+100";
        japanese[27] = "素晴らしい入水\n+90";
        japanese[29] = "1度目のトライで\n+50";
        japanese[30] = "アヒルを完璧にヒットしました\n+50";
        japanese[12] = "水深を得る";
        japanese[13] = "宙返り";
        japanese[14] = "アヒルをヒット";
        japanese[15] = "入水";
        if (abtests_cs.AB_verticalEntry)
        {
            japanese[15] = "垂直ダイビング";
        }
        japanese[16] = "アヒルの水深";
        japanese[17] = "マルチタスク";
        japanese[19] = "タッチダウン";
        japanese[5] = "試行";
        japanese[6] = "ボーナスレベル";
        japanese[7] = "長押ししてジャンプを開始します";
        japanese[8] = "リリースして発進します";
        japanese[9] = "長押しして宙返りを開始します";
        japanese[10] = "長押しし続けます";
        japanese[11] = "リリースして宙返りを停止します";
        japanese[4] = "最後の試行";
        japanese[0] = "パープルダイバー";
        japanese[1] = "レベル";
        japanese[2] = "チュートリアル";
        japanese[3] = "試行数";
        japanese[18] = "duck\ndepth";
        japanese[20] = "hit\nduck";
        japanese[28] = "タッチダウン\n+100";
        japanese[35] = "待つ";

        portuguese[31] = "OBJETIVO";
        portuguese[32] = "SALTAR ESTE NÍVEL?";
        portuguese[33] = "Desbloquear no nível 15";
        portuguese[34] = "Desbloquear no nível 30";
        portuguese[40] = "Desbloquear no nível 50";
        portuguese[41] = "Desbloquear no nível 100";
        portuguese[21] = "PRÓXIMO NÍVEL!";
        portuguese[22] = "NÍVEL ANTERIOR";
        portuguese[23] = "TENTA NOVAMENTE";
        portuguese[24] = "PATO ATINGIDO\n+10";
        portuguese[25] = "SENHOR DOS ANÉIS\n+200";
        portuguese[26] = "ENTRADA PERFEITA\n+100";
        portuguese[27] = "GRANDE ENTRADA\n+90";
        portuguese[29] = "À PRIMEIRA TENTATIVA\n+50";
        portuguese[30] = "PATO ATINGIDO EM CHEIO\n+50";
        portuguese[12] = "GANHA PROFUNDIDADE";
        portuguese[13] = "MORTAIS";
        portuguese[14] = "ACERTA NO PATO";
        portuguese[15] = "ENTRADA";
        if (abtests_cs.AB_verticalEntry)
        {
            portuguese[15] = "MERGULHO VERTICAL";
        }
        portuguese[16] = "PROFUNDIDADE DO PATO";
        portuguese[17] = "MULTITAREFA";
        portuguese[19] = "tocaste\nno fundo";
        portuguese[5] = "TENTATIVA";
        portuguese[6] = "NÍVEL DE BÓNUS";
        portuguese[7] = "Pressiona para começares o salto";
        portuguese[8] = "Solta para te lançares";
        portuguese[9] = "Pressiona para começares a dar mortais";
        portuguese[10] = "Continua a pressionar";
        portuguese[11] = "Solta para deixares de dar mortais";
        portuguese[4] = "ÚLTIMA TENTATIVA";
        portuguese[0] = "PURPLE DIVER";
        portuguese[1] = "NÍVEL";
        portuguese[2] = "TUTORIAL";
        portuguese[3] = "TENTATIVAS";
        portuguese[18] = "duck\ndepth";
        portuguese[20] = "hit\nduck";
        portuguese[28] = "TOCASTE NO FUNDO\n+100";
        portuguese[35] = "Esperar";

        spanish[31] = "OBJETIVO";
        spanish[32] = "¿OMITIR ESTE NIVEL?";
        spanish[33] = "Desbloquea en nivel 15";
        spanish[34] = "Desbloquea en nivel 30";
        spanish[40] = "Desbloquea en nivel 50";
        spanish[41] = "Desbloquea en nivel 100";
        spanish[21] = "¡NUEVO NIVEL!";
        spanish[22] = "NIVEL INFERIOR";
        spanish[23] = "INTENTA DE NUEVO";
        spanish[24] = "GOLPE AL PATO\n+10";
        spanish[25] = "SEÑOR DE LOS ANILLOS\n+200";
        spanish[26] = "ENTRADA PERFECTA\n+100";
        spanish[27] = "ENTRADA GENIAL\n+90";
        spanish[29] = "EN EL PRIMER INTENTO\n+50";
        spanish[30] = "¡GOLPE AL PATO PERFECTO!\n+50";
        spanish[12] = "GANA PROFUNDIDAD";
        spanish[13] = "SALTOS MORTALES";
        spanish[14] = "TOCA EL PATO";
        spanish[15] = "ENTRADA";
        if (abtests_cs.AB_verticalEntry)
        {
            spanish[15] = "BUCEO VERTICAL";
        }
        spanish[16] = "PROFUNDIDAD DEL PATO";
        spanish[17] = "MULTITAREAS";
        spanish[19] = "toca\nel fondo";
        spanish[5] = "INTENTOS";
        spanish[6] = "NIVEL DE BONIFICACIÓN";
        spanish[7] = "Mantén pulsado para comenzar el salto";
        spanish[8] = "Suelta para saltar";
        spanish[9] = "Mantén pulsado para comenzar el salto mortal";
        spanish[10] = "Sigue manteniendo pulsado";
        spanish[11] = "Suelta para dejar de dar vueltas";
        spanish[4] = "ÚLTIMO INTENTO";
        spanish[0] = "PURPLE DIVER";
        spanish[1] = "NIVEL";
        spanish[2] = "TUTORIAL";
        spanish[3] = "INTENTOS";
        spanish[18] = "duck\ndepth";
        spanish[20] = "hit\nduck";
        spanish[28] = "TOCA EL FONDO\n+100";
        spanish[35] = "Espere";

        // Looked up only here, right before SetLanguage, which is the first code in this class
        // that needs it.
        gen_cs = GameObject.FindGameObjectWithTag("general").GetComponent<General>();
        // Applies the tables to the components. Nothing else in this class calls SetLanguage, so
        // strings are applied once per StartFromGM call.
        SetLanguage();
    }
    /// <summary>
    /// Maps General.language to a table: 0 chineseS, 1 chineseT, 2 french, 3 german, 4 italian, 5
    /// japanese, 6 portuguese, 7 russian, 8 spanish. Any other value, such as 9 or -1, matches no
    /// branch and keeps the English table filled in StartFromGM.
    /// </summary>
    void SetLanguage()
    {
        // Exactly one branch or none matches, since each compares against a different integer.
        if (gen_cs.language == 0)
        {
            texts = chineseS;
        }
        else if (gen_cs.language == 1)
        {
            texts = chineseT;
        }
        else if (gen_cs.language == 2)
        {
            texts = french;
        }
        else if (gen_cs.language == 3)
        {
            texts = german;
        }
        else if (gen_cs.language == 4)
        {
            texts = italian;
        }
        else if (gen_cs.language == 5)
        {
            texts = japanese;
        }
        else if (gen_cs.language == 6)
        {
            texts = portuguese;
        }
        else if (gen_cs.language == 7)
        {
            texts = russian;
        }
        else if (gen_cs.language == 8)
        {
            texts = spanish;
        }
        // General receives the same array reference, so later changes made through either one are
        // seen by both.
        gen_cs.texts = texts;

        // Each UGUI slot takes the string with its own index. For example, with language 2,
        // textsUGUI[23] shows "RÉESSAYEZ". A slot whose index has no string in the table (36 to
        // 39, 42 to 49) gets null text.
        for (int i = 0; i < textsUGUI.Length; i++)
        {
            if (textsUGUI[i] != null)
            {
                textsUGUI[i].font = gen_cs.fontAsset;
                textsUGUI[i].text = texts[i];

                // UGUI slot 0 keeps the line spacing set on the component in every language.
                if (i != 0)
                {
                    // Languages 0, 1, 5 and 7 (chineseS, chineseT, japanese, russian) force line
                    // spacing to 0. For the other languages the value set on the component stays.
                    if (gen_cs.language == 0 || gen_cs.language == 1 || gen_cs.language == 5 || gen_cs.language == 7)
                    {
                        textsUGUI[i].lineSpacing = 0;
                    }
                }
                
            }
        }

        for (int i = 0; i < texts3D.Length; i++)
        {
            if (texts3D[i] != null)
            {
                texts3D[i].font = gen_cs.fontAsset3D;
                texts3D[i].text = texts[i];

                // Unlike the UGUI loop, slot 0 is included here.
                if (gen_cs.language == 0 || gen_cs.language == 1 || gen_cs.language == 5 || gen_cs.language == 7)
                {
                    texts3D[i].lineSpacing = 0;
                }

                // Slots 36 to 38 have no string in any table, so they show "+" instead, and a
                // coroutine resizes them a frame later.
                if (i == 36 || i == 37 || i == 38)
                {
                    texts3D[i].text = "+";

                    // With all three slots assigned, the coroutine is started three times, and
                    // each run resizes all three slots.
                    StartCoroutine(Set3DTexts(i));
                }
            }
        }

        for (int i = 0; i < textsTitle.Length; i++)
        {
            if (textsTitle[i] != null)
            {
                textsTitle[i].font = gen_cs.fontAssetTitle;
                textsTitle[i].text = texts[i];

                // The bonus title gets a "+ " prefix. For example, English "BONUS LEVEL" becomes
                // "+ BONUS LEVEL".
                if (i == 6) //Bonus Level 
                {
                    textsTitle[i].text = "+ " + textsTitle[i].text;
                }

                // SetTitle yields before doing anything. Its spacing therefore lands after this
                // iteration's own lineSpacing assignment below and overrides it. Without the
                // yield, the 0 set below would win for languages 1, 5 and 7.
                if (i == 0) //Purple Diver
                {
                    StartCoroutine(SetTitle());
                }
                    

                // Language 0 is left out here, unlike the other two loops. SetTitle gives title
                // slot 0 its own value for every language a frame later.
                if (gen_cs.language == 1 || gen_cs.language == 5 || gen_cs.language == 7)
                {
                    textsTitle[i].lineSpacing = 0;
                }
            }
        }
    }
    /// <summary>
    /// Ignores its argument and resizes slots 36, 37 and 38 together. Each gets a 1.8 by 1.5 rect,
    /// fontSizeMax 4 and fontSizeMin 1.8. Each of those slots must be assigned, since these lookups
    /// aren't null-checked.
    /// </summary>
    public System.Collections.IEnumerator Set3DTexts(int _i)
    {
        // Waiting one frame means the resizes happen after SetLanguage has returned.
        yield return null;

        texts3D[36].GetComponent<RectTransform>().sizeDelta = new Vector2(1.8f, 1.5f);
        texts3D[36].fontSizeMax = 4;
        texts3D[36].fontSizeMin = 1.8f;

        texts3D[37].GetComponent<RectTransform>().sizeDelta = new Vector2(1.8f, 1.5f);
        texts3D[37].fontSizeMax = 4;
        texts3D[37].fontSizeMin = 1.8f;

        texts3D[38].GetComponent<RectTransform>().sizeDelta = new Vector2(1.8f, 1.5f);
        texts3D[38].fontSizeMax = 4;
        texts3D[38].fontSizeMin = 1.8f;
    }
    /// <summary>
    /// Sets the main title's line spacing a frame late so that it replaces the 0 written by
    /// SetLanguage's title loop. For example, language 5 first gets 0 in that loop and then 200
    /// here. Language 2 keeps the component's spacing in the loop and then gets -60 here. It is
    /// only started when textsTitle[0] is assigned.
    /// </summary>
    public System.Collections.IEnumerator SetTitle()
    {
        yield return null;

        if (gen_cs.language == 0)//zh-S
        {
            textsTitle[0].lineSpacing = 10;
        }
        else if (gen_cs.language == 1)//zh-T
        {
            textsTitle[0].lineSpacing = -35;
        }
        else if (gen_cs.language == 5)//ja
        {
            textsTitle[0].lineSpacing = 200;
        }
        else
        {
            textsTitle[0].lineSpacing = -60;
        }
    }
    /// <summary>
    /// Prints the input text, then each distinct character it contains once, together with their
    /// count. For example, "ABA" would give length 2 and "AB".
    /// </summary>
    void DebugDublicateChars()
    {
        string input = "\"'1234567890 OBJETIVO ¿OMITIR ESTE NIVEL? Desbloquea en nivel 15 ¡NUEVO NIVEL! NIVEL INFERIOR INTENTA DE NUEVO GOLPE AL PATO SEÑOR DE LOS ANILLOS ENTRADA PERFECTA ENTRADA GENIAL EN EL PRIMER INTENTO ¡GOLPE AL PATO PERFECTO! GANA PROFUNDIDAD SALTOS MORTALES TOCA EL PATO ENTRADA PROFUNDIDAD DEL PATO MULTITAREAS toca el fondo INTENTOS NIVEL DE BONIFICACIÓN Mantén pulsado para comenzar el salto Suelta para saltar Mantén pulsado para comenzar el salto mortal Sigue manteniendo pulsado Suelta para dejar de dar vueltas ÚLTIMO INTENTO  Purple Diver TUTORIAL INTENTOS ";
        // print is MonoBehaviour's shortcut for Debug.Log.
        print("in: " + input);
        string output = "";
        // The output order follows HashSet enumeration, which isn't promised to match the order in
        // the input.
        System.Collections.Generic.HashSet<char> uniqueChars = new System.Collections.Generic.HashSet<char>(input);
        foreach (char c in uniqueChars) { output += c; }
        print("length: " + output.Length + "   out: " + output);
    }
}
