using System;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.VeerunInterop
{
    /// <summary>
    /// Numbers shared with the native engine: library and device kinds, and the program explorer
    /// item types that the print, document and find calls take. They must equal the engine's.
    /// </summary>
    public static class VeeConstants
    {
        // Library kinds (rootCtxGetLibrariesOfType) and device kinds (appCreateDeviceConfigPinout).
        public const int def_USER_FUNC_LOCAL = 1;
        public const int def_USER_FUNC_EXTERNAL = 2;
        public const int def_USER_FUNC_RPC = 3;
        public const int def_USER_FUNC_DLL = 4;
        public const int def_FUNC_BUILT_IN = 5;
        public const int def_GET_VARIABLE = 6;
        public const int def_SET_VARIABLE = 7;
        public const int def_OPERATOR = 8;
        public const int def_IF_THEN_ELSE = 9;

        // Program explorer item types.
        public const int PE_TYPE_PROGRAM = 0;
        public const int PE_TYPE_USEROBJ = 1;
        public const int PE_TYPE_LOCALLIB = 2;
        public const int PE_TYPE_EXTERNALLIB = 3;
        public const int PE_TYPE_EXTERNALLIBALL = 4;

        /// <summary>
        /// The engine's compatibility mode number is the position of the mode in ExecutionMode.
        /// </summary>
        public static ExecutionMode ConvertShortToExecutionMode(short compatMode)
        {
            return (ExecutionMode)compatMode;
        }

        public static short ConvertExecutionModeToShort(ExecutionMode executionMode)
        {
            return (short)executionMode;
        }
    }
}
