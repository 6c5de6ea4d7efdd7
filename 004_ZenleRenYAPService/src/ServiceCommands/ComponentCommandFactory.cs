/*
 * Maps a component type to its concrete command: DataVault yields a DataVaultCommand built from
 * the inner command name and JSON input, and any other type throws.
 */
using System;

namespace ZenleRen.YAP.Service.ServiceCommands
{
    internal static class ComponentCommandFactory
    {
        public static ComponentCommand CreateCommand(
            ComponentType componentType, string innerCommand, string jsonInput)
        {
            switch (componentType)
            {
                case ComponentType.DataVault:
                    return new DataVaultCommand(innerCommand, jsonInput);
                default:
                    throw new Exception("Unsupported Component type");
            }
        }

    }

} // namespace
