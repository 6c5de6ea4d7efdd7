/*
 * Maps pairing operations to command objects, runs the chosen command synchronously through Runner
 * and keeps its output when the run succeeds. The authentication command is built once in the
 * constructor from the encoded token, so one dispatcher serves one token.
 */
using ZenleRen.YAP.Service.Core;
using ZenleRen.YAP.Service.RPC;
using ZenleRen.YAP.Service.ServiceCommands;
using System.Collections.Generic;

namespace ZenleRen.YAP.Service.Common
{
    class AnonymousPairingDispatcher
    {
        Dictionary<PairingOperation, LocalPairing> _actions;
        internal string _output;

        internal AnonymousPairingDispatcher(string encodedRat)
        {
            this._actions = new Dictionary<PairingOperation, LocalPairing>();
            _actions.Add(PairingOperation.LOCAL_AUTHENTICATE, new AuthenticateLocalPairingCommand(encodedRat));
            // LOCAL_REVOKE maps to null, and processOutput skips a null command, so no output is
            // ever taken for this operation.
            _actions.Add(PairingOperation.LOCAL_REVOKE, null);
            this._output = string.Empty;
        }

        /// <summary>
        /// Executes the given Local Pairing Operation
        /// </summary>
        /// <param name="operation">The anonymous pairing operation Like Revoke, Generate etc.)</param> 
        internal bool RunOperation(PairingOperation operation)
        {
            // Returns false for an operation with no entry. Output is replaced only after Sync
            // succeeds, so a failed run leaves the earlier output in place.
            bool isExecutionSuccessful = false;
            LocalPairing lPairing = null;
            if (this._actions.TryGetValue(operation, out lPairing))
            {
                Runner shell = new Runner();
                isExecutionSuccessful = shell.Sync(lPairing);
                if (isExecutionSuccessful)
                    processOutput(lPairing);
            }

            return isExecutionSuccessful;
        }

        private void processOutput(LocalPairing command)
        {
            if(command != null)
            {
                this._output = command.getOutput();
            } 
        }
        
        /// <summary>
        /// Empty until a run succeeds and its command is not null.
        /// </summary>
        internal string getOutput()
        {
            return _output;
        }

    }
}
