/*
 * Describes one USB DALI command: its number, name, address byte and command code byte, plus three
 * flags that say whether a ballast address or a value must be supplied and whether a reply is
 * expected. The fields are public and writable.
 */
using be.cyladex.DaliConfigurator;
using System;

namespace be.cyladex.dalitable.prototcol
{
    /// <summary>
    /// Type reperesenting a single USB DALI command. Used to define a sequence of cadaliCommands.
    /// </summary>
    internal sealed class DaliCommand
    {
        public dali_cmd_number daliCommandNumber;
        public string daliCommandName;
        public byte daliCommandAddr;
        public byte daliCommandCode;
        public bool daliNeedsAddressing;
        public bool daliNeedsValue;
        public bool daliExpectedResponse;


        /// <summary>
        /// Each argument is copied, in order, into the matching field. Nothing is validated, so any
        /// byte value is kept as given.
        /// </summary>
        public DaliCommand(dali_cmd_number dalicommandNumber, string daliCommandName, byte daliAdress, byte daliCommand, bool needBallastAdress, bool needsValueForDaliCommand, bool expectsResponse)
        {
            this.daliCommandNumber = dalicommandNumber;
            this.daliCommandName = daliCommandName;
            this.daliCommandAddr = daliAdress;
            daliCommandCode = daliCommand;
            this.daliNeedsAddressing = needBallastAdress;
            this.daliNeedsValue = needsValueForDaliCommand;
            this.daliExpectedResponse = expectsResponse;
        }
    }
}
