/*
 * Internal node kinds for a tree, numbered implicitly from Root as 0 to SDCard as 21.
 */
namespace Zenmelor.Utils
{
    enum TreeNodeType
    {
        Root, Station, PSets, PSet, Job, Jobs, Modules, Module, Events, Wrench, WrenchGroups, WrenchGroup, AvailableWrenches,
        Console_Client, Console_Wrench, ResultViewer, Dataset, VGA_Adapter, Tests, WrenchEvents, Log, SDCard
    }
}
