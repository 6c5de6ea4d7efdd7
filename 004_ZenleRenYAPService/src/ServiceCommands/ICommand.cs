/*
 * Internal ComponentType numbers 1 to 3; ICommand.Execute returns a bool.
 */
namespace ZenleRen.YAP.Service.ServiceCommands
{
    enum ComponentType { DataVault = 1, FaceProvider, WebPlugin }
    public interface ICommand
    {
        bool Execute();
    }
}
