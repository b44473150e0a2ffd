/*
 * Records and tests IR codes through a flasher on a local COM port wrapped by ClsCom. The port is
 * configured once in the constructor, opened on demand by TestCode and RecordCode, and closed
 * again at the end of each operation; every failure, including a port that will not open, is
 * turned into an InterfaceReplyReceived result instead of an exception. While an operation runs,
 * the port's busy and ready-to-record notifications are forwarded as replies too.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.irtable.irtable;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.irtable.Exceptions;
using be.cyladex.irtable.communication;
using be.cyladex.prosoft.avsoft.avsoft.interfaces;

namespace be.cyladex.prosoft.avsoft.avsoft.communication
{
    class TDS14042Communicator : SerialCommunicator
    {
        private ClsCom mComPort = null;

        internal TDS14042Communicator()
        {
            InitializeComPort();
        }

        /// <summary>
        /// Passed unchanged to SerialCode.TestCodeOnFlasher.
        /// </summary>
        public byte FlasherNumber { get; set; }

        internal override void Close()
        {
            // StopInt is called only while the port reports OK; the port itself is not closed
            // here.
            if (mComPort.PortOK)
                mComPort.StopInt();
        }

        internal override void TestCode(SerialCode serialCode, CarrierType carrierType)
        {
            // The port is opened only when needed; if it still is not OK, PORT_NOT_OK is reported
            // and the method returns before FinishAction, so ActionFinished is not raised on this
            // path.
            if (!mComPort.PortOK)
                mComPort.ensureOpen();

            if (!mComPort.PortOK)
            {
                //communication error
                this.RaiseInterfaceReplyReceived(InterfaceCommands.TEST, IRCommandResults.PORT_NOT_OK);
                return;
            }

            this.mComPort.CommunicationInProgress +=  mComPort_CommunicationInProgress;

            // Each known exception type maps to its own result code and anything else becomes
            // ERROR_CAT5_IR_COM; after any of them the handler is detached and the port is stopped
            // and closed.
            try
            {
                serialCode.TestCodeOnFlasher(FlasherNumber, mComPort, carrierType);
            }
            catch (NoAVInterfaceException)
            {
                this.RaiseInterfaceReplyReceived(InterfaceCommands.TEST, IRCommandResults.NO_ANSWER_TO_TEST_MESSAGE);
            }
            catch (System.NullReferenceException)
            {
                this.RaiseInterfaceReplyReceived(InterfaceCommands.TEST, IRCommandResults.COM_NOT_OPENED );
            }
            catch (CodeTooLongException)
            {
                this.RaiseInterfaceReplyReceived(InterfaceCommands.TEST, IRCommandResults.RECORD_FAILED_CODE_TOO_LONG);
            }
            catch (ComTimeOutException)
            {
                this.RaiseInterfaceReplyReceived(InterfaceCommands.TEST, IRCommandResults.COM_TIMEOUT);
            }
            catch (ComException)
            {
                this.RaiseInterfaceReplyReceived(InterfaceCommands.TEST, IRCommandResults.COM_ERROR);
            }
            catch(Exception)
            {
                this.RaiseInterfaceReplyReceived(InterfaceCommands.TEST, IRCommandResults.ERROR_CAT5_IR_COM);
            }

            this.mComPort.CommunicationInProgress -= mComPort_CommunicationInProgress;
            
            mComPort.StopInt();
            mComPort.Close();

            FinishAction();
        }

        internal override void RecordCode(CarrierType carrierType)
        {
            if (!mComPort.PortOK)
                mComPort.ensureOpen();

            if (!mComPort.PortOK)
            {
                //communication error
                this.RaiseInterfaceReplyReceived(InterfaceCommands.LEARN, IRCommandResults.PORT_NOT_OK  );
                return;
            }

            try
            {
                this.mComPort.ReadyToRecordCode += mComPort_ReadyToRecordCode;
                this.mComPort.CommunicationInProgress += mComPort_CommunicationInProgress;
                // Both handlers stay attached only around the blocking record call.
                byte[] recordCode = this.mComPort.RecordCode(carrierType);
                this.mComPort.ReadyToRecordCode -= mComPort_ReadyToRecordCode;
                this.mComPort.CommunicationInProgress -= mComPort_CommunicationInProgress;

                List<byte> irCode = new List<byte>();

                // Byte 0 of the reply is skipped and bytes are copied up to the first 0xFF, e.g.
                // {x, 10, 20, 0xFF, 30} gives {10, 20}.
                for (int i = 1; i < recordCode.Length; i++)
                {
                    if (recordCode[i] != 0xff)
                        irCode.Add(recordCode[i]);
                    else break;
                }

                // More than 253 bytes is reported as too long and fewer than 8 as a failed
                // recording; only codes that pass are raised through CodeRecorded.
                if (irCode.Count > 253)
                {

                    this.RaiseInterfaceReplyReceived(InterfaceCommands.LEARN, IRCommandResults.RECORD_FAILED_CODE_TOO_LONG);
                    return;
                }
                else if (!(irCode.Count >= 8 &&
                   irCode[0] != 0xff &&
                   irCode[1] != 0xff &&
                   irCode[2] != 0xff &&
                   irCode[3] != 0xff &&
                   irCode[4] != 0xff &&
                   irCode[5] != 0xff &&
                   irCode[6] != 0xff &&
                   irCode[7] != 0xff) ||
                   irCode[8] == 0xff      // Issue 001803, it's possble that the less then 8 code still happens
                   ) this.RaiseInterfaceReplyReceived(InterfaceCommands.LEARN, IRCommandResults.RECORD_FAILED);
                else
                {
                    RaiseCodeRecordedEvent( irCode.ToArray());
                }
                mComPort.StopInt();

            }
            catch (NoAVInterfaceException)
            {
                this.RaiseInterfaceReplyReceived(InterfaceCommands.LEARN, IRCommandResults.NO_ANSWER_TO_TEST_MESSAGE);
            }
            catch (ComTimeOutException)
            {
                this.RaiseInterfaceReplyReceived(InterfaceCommands.LEARN, IRCommandResults.COM_TIMEOUT);
            }
            catch (ComException)
            {
                this.RaiseInterfaceReplyReceived(InterfaceCommands.LEARN, IRCommandResults.COM_ERROR);
            }
            catch (Exception)
            {
                this.RaiseInterfaceReplyReceived(InterfaceCommands.LEARN, IRCommandResults.ERROR_CAT5_IR_COM );
            }

            // Unlike in TestCode, StopInt runs only on the path without an exception, while Close
            // runs on every path that got past the port check.
            mComPort.Close();

            FinishAction();
        }

        /// <summary>
        /// Busy is always reported under LEARN, also while TestCode is running.
        /// </summary>
        private void mComPort_CommunicationInProgress()
        {
            this.RaiseInterfaceReplyReceived(InterfaceCommands.LEARN, IRCommandResults.COM_BUSY);
        }

        private void mComPort_ReadyToRecordCode()
        {
            this.RaiseInterfaceReplyReceived(InterfaceCommands.LEARN, IRCommandResults.READY_TO_RECORD_CODE);
        }

        /// <summary>
        /// The port name comes from ClsGlb.mIrSoftPort, e.g. 3 gives COM3, at 19200 baud; if
        /// setting these throws, COM1 is used and the baud rate is left as it was.
        /// </summary>
        private void InitializeComPort()
        {
            mComPort = new ClsCom();
            try
            {
                mComPort.ComLib.PortName = @"COM" + ClsGlb.mIrSoftPort;
                mComPort.ComLib.BaudRate = 19200;
            }
            catch (Exception)
            {
                mComPort.ComLib.PortName = "COM1";
            }
        }

    }
}
