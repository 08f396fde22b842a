/*
 * Collects device-side settings enums: log-on link states, login levels, device profiles, save
 * options, tool update and summon choices, Toolsnet status and wrench models. Several carry an
 * upper-case Display Name key beside a readable Description, while others carry only a Description
 * or no attributes. Numbering mixes implicit and explicit values, so the integer behind a member
 * often can't be read from its position.
 */
namespace Zenmelor.Devices
{
    /// <summary>
    /// Implicit values run from Linked as 0 to Link_External_Service_Linked as 5; the combined
    /// states are members of their own, not bit combinations of the simpler ones.
    /// </summary>
    public enum LogOnState
    {
        [System.ComponentModel.DataAnnotations.Display(Description = "Linked")] Linked,
        [System.ComponentModel.DataAnnotations.Display(Description = "Unlinked")] Unlinked,
        [System.ComponentModel.DataAnnotations.Display(Description = "Service linked")] Service_Linked,
        [System.ComponentModel.DataAnnotations.Display(Description = "Service unlinked")] Service_Unlinked,
        [System.ComponentModel.DataAnnotations.Display(Description = "Link + Service linked")] Link_Service_Linked,
        [System.ComponentModel.DataAnnotations.Display(Description = "Link + external Service linked")] Link_External_Service_Linked,
    }

    /// <summary>
    /// Login levels count up from All as 0 to Developer as 5.
    /// </summary>
    public enum Login_Level { All, User_1, User_2, User_3, Service, Developer }

    /// <summary>
    /// Unknown is pinned to 99 while User starts at 0, so Default is 1, CurveMode 2 and LiveMode 3;
    /// the Espresso group restarts at 10, giving Espresso_CurveMode 11 and Espresso_LiveMode 12.
    /// Declaring Unknown first does not make it the default: default(Profile) is User, value 0.
    /// </summary>
    public enum Profile { Unknown = 99, User = 0, Default, CurveMode, LiveMode, Espresso_Default = 10, Espresso_CurveMode, Espresso_LiveMode }

    /// <summary>
    /// Internal, with None as 0 and Calibration as 1.
    /// </summary>
    enum SaveSettingsOptions { None, Calibration }

    /// <summary>
    /// Values 0 to 4 are explicit, so reordering members keeps each number.
    /// </summary>
    public enum ToolUpdateOptions
    {
        [System.ComponentModel.DataAnnotations.Display(Name = "TOOLUD_ABORT", Description = "Abort")] Abort = 0,
        [System.ComponentModel.DataAnnotations.Display(Name = "TOOLUD_INSTALL", Description = "Upload and install")] Upload_Install = 1,
        [System.ComponentModel.DataAnnotations.Display(Name = "TOOLUD_BGUPL", Description = "Background upload")] Background_Upload = 2,
        /// <summary>
        /// Install shares the Name TOOLUD_INSTALL with Upload_Install; only the Description and the
        /// value, 3 against 1, set them apart.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "TOOLUD_INSTALL", Description = "Install")] Install = 3,
        [System.ComponentModel.DataAnnotations.Display(Name = "TOOLUD_FASTUPL", Description = "Fast upload")] Upload_Fast = 4,
    }

    /// <summary>
    /// Summon options run from Off at 0 to All at 3, each explicit and each with a TOOLSUMMON Name
    /// key.
    /// </summary>
    public enum Tool_Summon_Option
    {
        [System.ComponentModel.DataAnnotations.Display(Name = "TOOLSUMMON_OFF", Description = "Off")] Off = 0,
        [System.ComponentModel.DataAnnotations.Display(Name = "TOOLSUMMON_LINKED", Description = "Linked")] Linked = 1,
        [System.ComponentModel.DataAnnotations.Display(Name = "TOOLSUMMON_LINKED_NOLINKATALL", Description = "Linked and no link at all")] Linked_NoLinkAtAll = 2,
        [System.ComponentModel.DataAnnotations.Display(Name = "TOOLSUMMON_ALL", Description = "All")] All = 3,
    }

    /// <summary>
    /// Status values 0 to 3 are explicit; Off, at 0, is the default value of the type.
    /// </summary>
    public enum Toolsnet_Status
    {
        [System.ComponentModel.DataAnnotations.Display(Name = "TOOLSNET_OFF", Description = "Off")] Off = 0,
        [System.ComponentModel.DataAnnotations.Display(Name = "TOOLSNET_EN_NOCON", Description = "Enabled, no connection")] Enabled_NoConnection = 1,
        [System.ComponentModel.DataAnnotations.Display(Name = "TOOLSNET_EN_RUN", Description = "Enabled, running")] Enabled_Running = 2,
        [System.ComponentModel.DataAnnotations.Display(Name = "TOOLSNET_ERROR", Description = "Error")] Error = 3,
    }

    /// <summary>
    /// Wrench model codes are explicit and do not start at zero: 70 to 94 with 73 unassigned, plus
    /// Undefined at 255. No member is 0, so default(WrenchType) is a value with no name.
    /// </summary>
    public enum WrenchType
    {
        /// <summary>
        /// Undefined is declared first but holds the highest value, 255.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Description = "Undefined")] Undefined = 255,
        [System.ComponentModel.DataAnnotations.Display(Description = "DCM-TA 00")] DCM_TA_00 = 70,
        [System.ComponentModel.DataAnnotations.Display(Description = "DCM-TA 0")] DCM_TA_0 = 71,
        [System.ComponentModel.DataAnnotations.Display(Description = "DCM-TA 1")] DCM_TA_1 = 72,
        [System.ComponentModel.DataAnnotations.Display(Description = "DCM-TA 3")] DCM_TA_3 = 74,
        [System.ComponentModel.DataAnnotations.Display(Description = "DCM-TA 3A")] DCM_TA_3A = 75,
        [System.ComponentModel.DataAnnotations.Display(Description = "DCM-TA 3.5A")] DCM_TA_3dot5A = 76,
        [System.ComponentModel.DataAnnotations.Display(Description = "DCM-TA 4A")] DCM_TA_4A = 77,
        [System.ComponentModel.DataAnnotations.Display(Description = "DCM-TA 5A")] DCM_TA_5A = 78,
        [System.ComponentModel.DataAnnotations.Display(Description = "DCM-TA 5")] DCM_TA_5 = 79,
        
        /// <summary>
        /// The three MWR families each take five consecutive codes, TA 80 to 84, T 85 to 89 and S
        /// 90 to 94, in the same size order 25, 50, 85, 200, 300.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Description = "MWR-TA 25")] MWR_TA_25 = 80,
        [System.ComponentModel.DataAnnotations.Display(Description = "MWR-TA 50")] MWR_TA_50 = 81,
        [System.ComponentModel.DataAnnotations.Display(Description = "MWR-TA 85")] MWR_TA_85 = 82,
        [System.ComponentModel.DataAnnotations.Display(Description = "MWR-TA 200")] MWR_TA_200 = 83,
        [System.ComponentModel.DataAnnotations.Display(Description = "MWR-TA 300")] MWR_TA_300 = 84,

        [System.ComponentModel.DataAnnotations.Display(Description = "MWR-T 25")] MWR_T_25 = 85,
        [System.ComponentModel.DataAnnotations.Display(Description = "MWR-T 50")] MWR_T_50 = 86,
        [System.ComponentModel.DataAnnotations.Display(Description = "MWR-T 85")] MWR_T_85 = 87,
        [System.ComponentModel.DataAnnotations.Display(Description = "MWR-T 200")] MWR_T_200 = 88,
        [System.ComponentModel.DataAnnotations.Display(Description = "MWR-T 300")] MWR_T_300 = 89,

        [System.ComponentModel.DataAnnotations.Display(Description = "MWR-S 25")] MWR_S_25 = 90,
        [System.ComponentModel.DataAnnotations.Display(Description = "MWR-S 50")] MWR_S_50 = 91,
        [System.ComponentModel.DataAnnotations.Display(Description = "MWR-S 85")] MWR_S_85 = 92,
        [System.ComponentModel.DataAnnotations.Display(Description = "MWR-S 200")] MWR_S_200 = 93,
        [System.ComponentModel.DataAnnotations.Display(Description = "MWR-S 300")] MWR_S_300 = 94,
    }
}
