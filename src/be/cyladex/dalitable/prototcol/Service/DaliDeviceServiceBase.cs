/*
 * Drives a DALI lighting bus for one device. Bus operations look up a command in a static table,
 * build a two-byte frame from the entry's first byte, its code and a target address, and send it
 * through the communication object. Replies are read only for queries and COMPARE. The discovery
 * methods are lazy iterators that first settle which addresses count as taken. They then run a
 * shared loop of INITIALISE, RANDOMISE and a 24-bit binary search that programs, checks and
 * withdraws one ballast per pass. Address clear, change and swap reuse the same pair of frames
 * (load the DTR, then store it), and progress goes to a 30-second replay log and a caller's step
 * counter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Ports;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading;
using be.cyladex.DaliConfigurator;
using be.cyladex.dalitable.exceptions;
using be.cyladex.dalitable.prototcol.Communication;
using be.cyladex.dalitable.prototcol.Discoverer;
using be.cyladex.nbtbase.classes;
using System.Diagnostics;
using be.cyladex.nbtbase.Extensions;
using TaskEx = System.Threading.Tasks.Task;
using be.cyladex.nbtbase.interfaces;

namespace be.cyladex.dalitable.prototcol.Service
{
    /// <summary>
    /// Base class for device services. T must derive from DaliDeviceInfo and U must implement
    /// IDaliCommunication. A derived class supplies IsDeviceConnected and may override the virtual
    /// discovery, addressing, level and restore members. Frames that need no reply go out through
    /// WriteDaliBusMessage, while queries and COMPARE go through WriteToDali, which reads back a
    /// status byte and a data byte. All timing uses blocking Task.Delay(...).Wait() calls, so each
    /// method holds the calling thread for its whole run. A discovery holds it for as long as the
    /// caller keeps enumerating. No lock appears here, so two operations started at once on one
    /// instance would interleave their frames.
    /// </summary>
    internal abstract class DaliDeviceServiceBase<T, U> : IDaliDeviceService, IDisposable, ILogProvider, INotifyPropertyChanged where T : DaliDeviceInfo where U : IDaliCommunication
    {
        /// <summary>
        /// Backing field for both the protected DeviceInfo property and the explicit
        /// IDaliDeviceService.DeviceInfo. The interface view returns the same object typed as the
        /// base DaliDeviceInfo. Setting it through the property raises no PropertyChanged event.
        /// </summary>
        private T _deviceInfo;
        /// <summary>
        /// Lookup from command enum to its bus frame. Ordinary commands have first byte 1 and the
        /// opcode as second byte; the target address is later ORed into the first byte as address
        /// &lt;&lt; 1. Special commands (TERMINATE, INITIALISE, SEARCHADDR and so on) carry their
        /// own first byte (0xA1 to 0xC7) and a code of 0, and their data byte goes in the second
        /// slot. The last flag is set on every QUERY entry, on COMPARE and on QUERY SHORT ADDRESS,
        /// which are the entries whose replies are read.
        /// </summary>
        private static Dictionary<dali_cmd_number, DaliCommand> daliConfiguration = new Dictionary<dali_cmd_number, DaliCommand>()
        {
            {
                dali_cmd_number.DALI_CMD_NO_COMMAND,
                new DaliCommand(dali_cmd_number.DALI_CMD_NO_COMMAND, "-   DIRECT ARC POWER CONTROL", (byte) 0, (byte) 0, true,
                    true, false)
            },
            {
                dali_cmd_number.DALI_CMD_OFF,
                new DaliCommand(dali_cmd_number.DALI_CMD_OFF, "0   OFF", (byte) 1, (byte) 0, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_UP,
                new DaliCommand(dali_cmd_number.DALI_CMD_UP, "1   UP", (byte) 1, (byte) 1, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_DOWN,
                new DaliCommand(dali_cmd_number.DALI_CMD_DOWN, "2   DOWN", (byte) 1, (byte) 2, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_STEP_UP,
                new DaliCommand(dali_cmd_number.DALI_CMD_STEP_UP, "3   STEP UP", (byte) 1, (byte) 3, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_STEP_DOWN,
                new DaliCommand(dali_cmd_number.DALI_CMD_STEP_DOWN, "4   STEP DOWN", (byte) 1, (byte) 4, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RECALL_MAX_LEVEL,
                new DaliCommand(dali_cmd_number.DALI_CMD_RECALL_MAX_LEVEL, "5   RECALL MAX LEVEL", (byte) 1, (byte) 5,
                    true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_RECALL_MIN_LEVEL,
                new DaliCommand(dali_cmd_number.DALI_CMD_RECALL_MIN_LEVEL, "6   RECALL MIN LEVEL", (byte) 1, (byte) 6,
                    true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_STEP_DOWN_AND_OFF,
                new DaliCommand(dali_cmd_number.DALI_CMD_STEP_DOWN_AND_OFF, "7   STEP DOWN AND OFF", (byte) 1, (byte) 7,
                    true,
                    false, false)
            },
            {
                dali_cmd_number.DALI_CMD_ON_AND_STEP_UP,
                new DaliCommand(dali_cmd_number.DALI_CMD_ON_AND_STEP_UP, "8   ON AND STEP UP", (byte) 1, (byte) 8, true,
                    false, false)
            },
            {
                dali_cmd_number.DALI_CMD_ENABLE_DAPC_SEQUENCE,
                new DaliCommand(dali_cmd_number.DALI_CMD_ENABLE_DAPC_SEQUENCE, "9   ENABLE DAPC SEQUENCE", (byte) 1,
                    (byte) 9, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_GO_TO_SCENE_0,
                new DaliCommand(dali_cmd_number.DALI_CMD_GO_TO_SCENE_0, "16  GO TO SCENE  0", (byte) 1, (byte) 16, true,
                    false, false)
            },
            {
                dali_cmd_number.DALI_CMD_GO_TO_SCENE_1,
                new DaliCommand(dali_cmd_number.DALI_CMD_GO_TO_SCENE_1, "17  GO TO SCENE  1", (byte) 1, (byte) 17, true,
                    false, false)
            },
            {
                dali_cmd_number.DALI_CMD_GO_TO_SCENE_2,
                new DaliCommand(dali_cmd_number.DALI_CMD_GO_TO_SCENE_2, "18  GO TO SCENE  2", (byte) 1, (byte) 18, true,
                    false, false)
            },
            {
                dali_cmd_number.DALI_CMD_GO_TO_SCENE_3,
                new DaliCommand(dali_cmd_number.DALI_CMD_GO_TO_SCENE_3, "19  GO TO SCENE  3", (byte) 1, (byte) 19, true,
                    false, false)
            },
            {
                dali_cmd_number.DALI_CMD_GO_TO_SCENE_4,
                new DaliCommand(dali_cmd_number.DALI_CMD_GO_TO_SCENE_4, "20  GO TO SCENE  4", (byte) 1, (byte) 20, true,
                    false, false)
            },
            {
                dali_cmd_number.DALI_CMD_GO_TO_SCENE_5,
                new DaliCommand(dali_cmd_number.DALI_CMD_GO_TO_SCENE_5, "21  GO TO SCENE  5", (byte) 1, (byte) 21, true,
                    false, false)
            },
            {
                dali_cmd_number.DALI_CMD_GO_TO_SCENE_6,
                new DaliCommand(dali_cmd_number.DALI_CMD_GO_TO_SCENE_6, "22  GO TO SCENE  6", (byte) 1, (byte) 22, true,
                    false, false)
            },
            {
                dali_cmd_number.DALI_CMD_GO_TO_SCENE_7,
                new DaliCommand(dali_cmd_number.DALI_CMD_GO_TO_SCENE_7, "23  GO TO SCENE  7", (byte) 1, (byte) 23, true,
                    false, false)
            },
            {
                dali_cmd_number.DALI_CMD_GO_TO_SCENE_8,
                new DaliCommand(dali_cmd_number.DALI_CMD_GO_TO_SCENE_8, "24  GO TO SCENE  8", (byte) 1, (byte) 24, true,
                    false, false)
            },
            {
                dali_cmd_number.DALI_CMD_GO_TO_SCENE_9,
                new DaliCommand(dali_cmd_number.DALI_CMD_GO_TO_SCENE_9, "25  GO TO SCENE  9", (byte) 1, (byte) 25, true,
                    false, false)
            },
            {
                dali_cmd_number.DALI_CMD_GO_TO_SCENE_10,
                new DaliCommand(dali_cmd_number.DALI_CMD_GO_TO_SCENE_10, "26  GO TO SCENE 10", (byte) 1, (byte) 26, true,
                    false, false)
            },
            {
                dali_cmd_number.DALI_CMD_GO_TO_SCENE_11,
                new DaliCommand(dali_cmd_number.DALI_CMD_GO_TO_SCENE_11, "27  GO TO SCENE 11", (byte) 1, (byte) 27, true,
                    false, false)
            },
            {
                dali_cmd_number.DALI_CMD_GO_TO_SCENE_12,
                new DaliCommand(dali_cmd_number.DALI_CMD_GO_TO_SCENE_12, "28  GO TO SCENE 12", (byte) 1, (byte) 28, true,
                    false, false)
            },
            {
                dali_cmd_number.DALI_CMD_GO_TO_SCENE_13,
                new DaliCommand(dali_cmd_number.DALI_CMD_GO_TO_SCENE_13, "29  GO TO SCENE 13", (byte) 1, (byte) 29, true,
                    false, false)
            },
            {
                dali_cmd_number.DALI_CMD_GO_TO_SCENE_14,
                new DaliCommand(dali_cmd_number.DALI_CMD_GO_TO_SCENE_14, "30  GO TO SCENE 14", (byte) 1, (byte) 30, true,
                    false, false)
            },
            {
                dali_cmd_number.DALI_CMD_GO_TO_SCENE_15,
                new DaliCommand(dali_cmd_number.DALI_CMD_GO_TO_SCENE_15, "31  GO TO SCENE 15", (byte) 1, (byte) 31, true,
                    false, false)
            },
            {
                dali_cmd_number.DALI_CMD_RESET,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESET, "32  RESET", (byte) 1, (byte) 32, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_STORE_ACTUAL_LEVEL_IN_THE_DTR,
                new DaliCommand(dali_cmd_number.DALI_CMD_STORE_ACTUAL_LEVEL_IN_THE_DTR, "33  STORE ACTUAL LEVEL IN THE DTR",
                    (byte) 1, (byte) 33, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_MAX_LEVEL,
                new DaliCommand(dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_MAX_LEVEL, "42  STORE THE DTR AS MAX LEVEL",
                    (byte) 1, (byte) 42, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_MIN_LEVEL,
                new DaliCommand(dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_MIN_LEVEL, "43  STORE THE DTR AS MIN LEVEL",
                    (byte) 1, (byte) 43, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_SYSTEM_FAILURE_LEVEL,
                new DaliCommand(dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_SYSTEM_FAILURE_LEVEL,
                    "44  STORE THE DTR AS SYSTEM FAILURE LEVEL", (byte) 1, (byte) 44, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_POWER_ON_LEVEL, new DaliCommand(
                    dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_POWER_ON_LEVEL, "45  STORE THE DTR AS POWER ON LEVEL",
                    (byte) 1, (byte) 45, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_FADE_TIME,
                new DaliCommand(dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_FADE_TIME, "46  STORE THE DTR AS FADE TIME",
                    (byte) 1, (byte) 46, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_FADE_RATE,
                new DaliCommand(dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_FADE_RATE, "47  STORE THE DTR AS FADE RATE",
                    (byte) 1, (byte) 47, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_SCENE_0,
                new DaliCommand(dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_SCENE_0, "64  STORE THE DTR AS SCENE  0",
                    (byte) 1, (byte) 64, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_SCENE_1,
                new DaliCommand(dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_SCENE_1, "65  STORE THE DTR AS SCENE  1",
                    (byte) 1, (byte) 65, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_SCENE_2,
                new DaliCommand(dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_SCENE_2, "66  STORE THE DTR AS SCENE  2",
                    (byte) 1, (byte) 66, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_SCENE_3,
                new DaliCommand(dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_SCENE_3, "67  STORE THE DTR AS SCENE  3",
                    (byte) 1, (byte) 67, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_SCENE_4,
                new DaliCommand(dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_SCENE_4, "68  STORE THE DTR AS SCENE  4",
                    (byte) 1, (byte) 68, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_SCENE_5,
                new DaliCommand(dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_SCENE_5, "69  STORE THE DTR AS SCENE  5",
                    (byte) 1, (byte) 69, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_SCENE_6,
                new DaliCommand(dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_SCENE_6, "70  STORE THE DTR AS SCENE  6",
                    (byte) 1, (byte) 70, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_SCENE_7,
                new DaliCommand(dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_SCENE_7, "71  STORE THE DTR AS SCENE  7",
                    (byte) 1, (byte) 71, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_SCENE_8,
                new DaliCommand(dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_SCENE_8, "72  STORE THE DTR AS SCENE  8",
                    (byte) 1, (byte) 72, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_SCENE_9,
                new DaliCommand(dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_SCENE_9, "73  STORE THE DTR AS SCENE  9",
                    (byte) 1, (byte) 73, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_SCENE_10,
                new DaliCommand(dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_SCENE_10, "74  STORE THE DTR AS SCENE 10",
                    (byte) 1, (byte) 74, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_SCENE_11,
                new DaliCommand(dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_SCENE_11, "75  STORE THE DTR AS SCENE 11",
                    (byte) 1, (byte) 75, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_SCENE_12,
                new DaliCommand(dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_SCENE_12, "76  STORE THE DTR AS SCENE 12",
                    (byte) 1, (byte) 76, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_SCENE_13,
                new DaliCommand(dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_SCENE_13, "77  STORE THE DTR AS SCENE 13",
                    (byte) 1, (byte) 77, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_SCENE_14,
                new DaliCommand(dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_SCENE_14, "78  STORE THE DTR AS SCENE 14",
                    (byte) 1, (byte) 78, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_SCENE_15,
                new DaliCommand(dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_SCENE_15, "79  STORE THE DTR AS SCENE 15",
                    (byte) 1, (byte) 79, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_REMOVE_FROM_SCENE_0,
                new DaliCommand(dali_cmd_number.DALI_CMD_REMOVE_FROM_SCENE_0, "80  REMOVE FROM SCENE  0", (byte) 1,
                    (byte) 80, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_REMOVE_FROM_SCENE_1,
                new DaliCommand(dali_cmd_number.DALI_CMD_REMOVE_FROM_SCENE_1, "81  REMOVE FROM SCENE  1", (byte) 1,
                    (byte) 81, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_REMOVE_FROM_SCENE_2,
                new DaliCommand(dali_cmd_number.DALI_CMD_REMOVE_FROM_SCENE_2, "82  REMOVE FROM SCENE  2", (byte) 1,
                    (byte) 82, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_REMOVE_FROM_SCENE_3,
                new DaliCommand(dali_cmd_number.DALI_CMD_REMOVE_FROM_SCENE_3, "83  REMOVE FROM SCENE  3", (byte) 1,
                    (byte) 83, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_REMOVE_FROM_SCENE_4,
                new DaliCommand(dali_cmd_number.DALI_CMD_REMOVE_FROM_SCENE_4, "84  REMOVE FROM SCENE  4", (byte) 1,
                    (byte) 84, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_REMOVE_FROM_SCENE_5,
                new DaliCommand(dali_cmd_number.DALI_CMD_REMOVE_FROM_SCENE_5, "85  REMOVE FROM SCENE  5", (byte) 1,
                    (byte) 85, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_REMOVE_FROM_SCENE_6,
                new DaliCommand(dali_cmd_number.DALI_CMD_REMOVE_FROM_SCENE_6, "86  REMOVE FROM SCENE  6", (byte) 1,
                    (byte) 86, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_REMOVE_FROM_SCENE_7,
                new DaliCommand(dali_cmd_number.DALI_CMD_REMOVE_FROM_SCENE_7, "87  REMOVE FROM SCENE  7", (byte) 1,
                    (byte) 87, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_REMOVE_FROM_SCENE_8,
                new DaliCommand(dali_cmd_number.DALI_CMD_REMOVE_FROM_SCENE_8, "88  REMOVE FROM SCENE  8", (byte) 1,
                    (byte) 88, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_REMOVE_FROM_SCENE_9,
                new DaliCommand(dali_cmd_number.DALI_CMD_REMOVE_FROM_SCENE_9, "89  REMOVE FROM SCENE  9", (byte) 1,
                    (byte) 89, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_REMOVE_FROM_SCENE_10,
                new DaliCommand(dali_cmd_number.DALI_CMD_REMOVE_FROM_SCENE_10, "90  REMOVE FROM SCENE 10", (byte) 1,
                    (byte) 90, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_REMOVE_FROM_SCENE_11,
                new DaliCommand(dali_cmd_number.DALI_CMD_REMOVE_FROM_SCENE_11, "91  REMOVE FROM SCENE 11", (byte) 1,
                    (byte) 91, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_REMOVE_FROM_SCENE_12,
                new DaliCommand(dali_cmd_number.DALI_CMD_REMOVE_FROM_SCENE_12, "92  REMOVE FROM SCENE 12", (byte) 1,
                    (byte) 92, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_REMOVE_FROM_SCENE_13,
                new DaliCommand(dali_cmd_number.DALI_CMD_REMOVE_FROM_SCENE_13, "93  REMOVE FROM SCENE 13", (byte) 1,
                    (byte) 93, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_REMOVE_FROM_SCENE_14,
                new DaliCommand(dali_cmd_number.DALI_CMD_REMOVE_FROM_SCENE_14, "94  REMOVE FROM SCENE 14", (byte) 1,
                    (byte) 94, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_REMOVE_FROM_SCENE_15,
                new DaliCommand(dali_cmd_number.DALI_CMD_REMOVE_FROM_SCENE_15, "95  REMOVE FROM SCENE 15", (byte) 1,
                    (byte) 95, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_ADD_TO_GROUP_0,
                new DaliCommand(dali_cmd_number.DALI_CMD_ADD_TO_GROUP_0, "96  ADD TO GROUP  0", (byte) 1, (byte) 96, true,
                    false, false)
            },
            {
                dali_cmd_number.DALI_CMD_ADD_TO_GROUP_1,
                new DaliCommand(dali_cmd_number.DALI_CMD_ADD_TO_GROUP_1, "97  ADD TO GROUP  1", (byte) 1, (byte) 97, true,
                    false, false)
            },
            {
                dali_cmd_number.DALI_CMD_ADD_TO_GROUP_2,
                new DaliCommand(dali_cmd_number.DALI_CMD_ADD_TO_GROUP_2, "98  ADD TO GROUP  2", (byte) 1, (byte) 98, true,
                    false, false)
            },
            {
                dali_cmd_number.DALI_CMD_ADD_TO_GROUP_3,
                new DaliCommand(dali_cmd_number.DALI_CMD_ADD_TO_GROUP_3, "99  ADD TO GROUP  3", (byte) 1, (byte) 99, true,
                    false, false)
            },
            {
                dali_cmd_number.DALI_CMD_ADD_TO_GROUP_4,
                new DaliCommand(dali_cmd_number.DALI_CMD_ADD_TO_GROUP_4, "100 ADD TO GROUP  4", (byte) 1, (byte) 100, true,
                    false, false)
            },
            {
                dali_cmd_number.DALI_CMD_ADD_TO_GROUP_5,
                new DaliCommand(dali_cmd_number.DALI_CMD_ADD_TO_GROUP_5, "101 ADD TO GROUP  5", (byte) 1, (byte) 101, true,
                    false, false)
            },
            {
                dali_cmd_number.DALI_CMD_ADD_TO_GROUP_6,
                new DaliCommand(dali_cmd_number.DALI_CMD_ADD_TO_GROUP_6, "102 ADD TO GROUP  6", (byte) 1, (byte) 102, true,
                    false, false)
            },
            {
                dali_cmd_number.DALI_CMD_ADD_TO_GROUP_7,
                new DaliCommand(dali_cmd_number.DALI_CMD_ADD_TO_GROUP_7, "103 ADD TO GROUP  7", (byte) 1, (byte) 103, true,
                    false, false)
            },
            {
                dali_cmd_number.DALI_CMD_ADD_TO_GROUP_8,
                new DaliCommand(dali_cmd_number.DALI_CMD_ADD_TO_GROUP_8, "104 ADD TO GROUP  8", (byte) 1, (byte) 104, true,
                    false, false)
            },
            {
                dali_cmd_number.DALI_CMD_ADD_TO_GROUP_9,
                new DaliCommand(dali_cmd_number.DALI_CMD_ADD_TO_GROUP_9, "105 ADD TO GROUP  9", (byte) 1, (byte) 105, true,
                    false, false)
            },
            {
                dali_cmd_number.DALI_CMD_ADD_TO_GROUP_10,
                new DaliCommand(dali_cmd_number.DALI_CMD_ADD_TO_GROUP_10, "106 ADD TO GROUP 10", (byte) 1, (byte) 106,
                    true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_ADD_TO_GROUP_11,
                new DaliCommand(dali_cmd_number.DALI_CMD_ADD_TO_GROUP_11, "107 ADD TO GROUP 11", (byte) 1, (byte) 107,
                    true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_ADD_TO_GROUP_12,
                new DaliCommand(dali_cmd_number.DALI_CMD_ADD_TO_GROUP_12, "108 ADD TO GROUP 12", (byte) 1, (byte) 108,
                    true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_ADD_TO_GROUP_13,
                new DaliCommand(dali_cmd_number.DALI_CMD_ADD_TO_GROUP_13, "109 ADD TO GROUP 13", (byte) 1, (byte) 109,
                    true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_ADD_TO_GROUP_14,
                new DaliCommand(dali_cmd_number.DALI_CMD_ADD_TO_GROUP_14, "110 ADD TO GROUP 14", (byte) 1, (byte) 110,
                    true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_ADD_TO_GROUP_15,
                new DaliCommand(dali_cmd_number.DALI_CMD_ADD_TO_GROUP_15, "111 ADD TO GROUP 15", (byte) 1, (byte) 111,
                    true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_0,
                new DaliCommand(dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_0, "112 REMOVE FROM GROUP  0", (byte) 1,
                    (byte) 112, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_1,
                new DaliCommand(dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_1, "113 REMOVE FROM GROUP  1", (byte) 1,
                    (byte) 113, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_2,
                new DaliCommand(dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_2, "114 REMOVE FROM GROUP  2", (byte) 1,
                    (byte) 114, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_3,
                new DaliCommand(dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_3, "115 REMOVE FROM GROUP  3", (byte) 1,
                    (byte) 115, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_4,
                new DaliCommand(dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_4, "116 REMOVE FROM GROUP  4", (byte) 1,
                    (byte) 116, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_5,
                new DaliCommand(dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_5, "117 REMOVE FROM GROUP  5", (byte) 1,
                    (byte) 117, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_6,
                new DaliCommand(dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_6, "118 REMOVE FROM GROUP  6", (byte) 1,
                    (byte) 118, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_7,
                new DaliCommand(dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_7, "119 REMOVE FROM GROUP  7", (byte) 1,
                    (byte) 119, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_8,
                new DaliCommand(dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_8, "120 REMOVE FROM GROUP  8", (byte) 1,
                    (byte) 120, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_9,
                new DaliCommand(dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_9, "121 REMOVE FROM GROUP  9", (byte) 1,
                    (byte) 121, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_10,
                new DaliCommand(dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_10, "122 REMOVE FROM GROUP 10", (byte) 1,
                    (byte) 122, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_11,
                new DaliCommand(dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_11, "123 REMOVE FROM GROUP 11", (byte) 1,
                    (byte) 123, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_12,
                new DaliCommand(dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_12, "124 REMOVE FROM GROUP 12", (byte) 1,
                    (byte) 124, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_13,
                new DaliCommand(dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_13, "125 REMOVE FROM GROUP 13", (byte) 1,
                    (byte) 125, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_14,
                new DaliCommand(dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_14, "126 REMOVE FROM GROUP 14", (byte) 1,
                    (byte) 126, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_15,
                new DaliCommand(dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_15, "127 REMOVE FROM GROUP 15", (byte) 1,
                    (byte) 127, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_STORE_DTR_AS_SHORT_ADDRESS,
                new DaliCommand(dali_cmd_number.DALI_CMD_STORE_DTR_AS_SHORT_ADDRESS, "128 STORE DTR AS SHORT ADDRESS",
                    (byte) 1, (byte) 128, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_ENABLE_WRITE_MEMORY,
                new DaliCommand(dali_cmd_number.DALI_CMD_ENABLE_WRITE_MEMORY, "129 ENABLE WRITE MEMORY", (byte) 1,
                    (byte) 129, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_STATUS,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_STATUS, "144 QUERY STATUS", (byte) 1, (byte) 144, true,
                    false, true)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_CONTROL_GEAR,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_CONTROL_GEAR, "145 QUERY CONTROL GEAR", (byte) 1,
                    (byte) 145, true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_LAMP_FAILURE,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_LAMP_FAILURE, "146 QUERY LAMP FAILURE", (byte) 1,
                    (byte) 146, true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_LAMP_POWER_ON,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_LAMP_POWER_ON, "147 QUERY LAMP POWER ON", (byte) 1,
                    (byte) 147, true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_LIMIT_ERROR,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_LIMIT_ERROR, "148 QUERY LIMIT ERROR", (byte) 1, (byte) 148,
                    true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_RESET_STATE,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_RESET_STATE, "149 QUERY RESET STATE", (byte) 1, (byte) 149,
                    true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_MISSING_SHORT_ADDRESS,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_MISSING_SHORT_ADDRESS,
                    "150 QUERY MISSING SHORT ADDRESS", (byte) 1, (byte) 150, true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_VERSION_NUMBER,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_VERSION_NUMBER, "151 QUERY VERSION NUMBER", (byte) 1,
                    (byte) 151, true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_CONTENT_DTR,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_CONTENT_DTR, "152 QUERY CONTENT DTR", (byte) 1, (byte) 152,
                    true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_DEVICE_TYPE,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_DEVICE_TYPE, "153 QUERY DEVICE TYPE", (byte) 1, (byte) 153,
                    true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_PHYSICAL_MINIMUM_LEVEL,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_PHYSICAL_MINIMUM_LEVEL,
                    "154 QUERY PHYSICAL MINIMUM LEVEL", (byte) 1, (byte) 154, true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_POWER_FAILURE,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_POWER_FAILURE, "155 QUERY POWER FAILURE", (byte) 1,
                    (byte) 155, true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_CONTENT_DTR1,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_CONTENT_DTR1, "156 QUERY CONTENT DTR1", (byte) 1,
                    (byte) 156, true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_CONTENT_DTR2,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_CONTENT_DTR2, "157 QUERY CONTENT DTR2", (byte) 1,
                    (byte) 157, true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_ACTUAL_LEVEL,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_ACTUAL_LEVEL, "160 QUERY ACTUAL LEVEL", (byte) 1,
                    (byte) 160, true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_MAX_LEVEL,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_MAX_LEVEL, "161 QUERY MAX LEVEL", (byte) 1, (byte) 161,
                    true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_MIN_LEVEL,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_MIN_LEVEL, "162 QUERY MIN LEVEL", (byte) 1, (byte) 162,
                    true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_POWER_ON_LEVEL,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_POWER_ON_LEVEL, "163 QUERY POWER ON LEVEL", (byte) 1,
                    (byte) 163, true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_SYSTEM_FAILURE_LEVEL,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_SYSTEM_FAILURE_LEVEL, "164 QUERY SYSTEM FAILURE LEVEL",
                    (byte) 1, (byte) 164, true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_FADE_TIME_FADE_RATE,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_FADE_TIME_FADE_RATE, "165 QUERY FADE TIME/FADE RATE",
                    (byte) 1, (byte) 165, true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_SCENE_LEVEL_0,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_SCENE_LEVEL_0, "176 QUERY SCENE LEVEL  0", (byte) 1,
                    (byte) 176, true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_SCENE_LEVEL_1,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_SCENE_LEVEL_1, "177 QUERY SCENE LEVEL  1", (byte) 1,
                    (byte) 177, true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_SCENE_LEVEL_2,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_SCENE_LEVEL_2, "178 QUERY SCENE LEVEL  2", (byte) 1,
                    (byte) 178, true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_SCENE_LEVEL_3,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_SCENE_LEVEL_3, "179 QUERY SCENE LEVEL  3", (byte) 1,
                    (byte) 179, true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_SCENE_LEVEL_4,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_SCENE_LEVEL_4, "180 QUERY SCENE LEVEL  4", (byte) 1,
                    (byte) 180, true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_SCENE_LEVEL_5,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_SCENE_LEVEL_5, "181 QUERY SCENE LEVEL  5", (byte) 1,
                    (byte) 181, true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_SCENE_LEVEL_6,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_SCENE_LEVEL_6, "182 QUERY SCENE LEVEL  6", (byte) 1,
                    (byte) 182, true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_SCENE_LEVEL_7,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_SCENE_LEVEL_7, "183 QUERY SCENE LEVEL  7", (byte) 1,
                    (byte) 183, true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_SCENE_LEVEL_8,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_SCENE_LEVEL_8, "184 QUERY SCENE LEVEL  8", (byte) 1,
                    (byte) 184, true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_SCENE_LEVEL_9,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_SCENE_LEVEL_9, "185 QUERY SCENE LEVEL  9", (byte) 1,
                    (byte) 185, true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_SCENE_LEVEL_10,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_SCENE_LEVEL_10, "186 QUERY SCENE LEVEL 10", (byte) 1,
                    (byte) 186, true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_SCENE_LEVEL_11,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_SCENE_LEVEL_11, "187 QUERY SCENE LEVEL 11", (byte) 1,
                    (byte) 187, true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_SCENE_LEVEL_12,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_SCENE_LEVEL_12, "188 QUERY SCENE LEVEL 12", (byte) 1,
                    (byte) 188, true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_SCENE_LEVEL_13,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_SCENE_LEVEL_13, "189 QUERY SCENE LEVEL 13", (byte) 1,
                    (byte) 189, true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_SCENE_LEVEL_14,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_SCENE_LEVEL_14, "190 QUERY SCENE LEVEL 14", (byte) 1,
                    (byte) 190, true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_SCENE_LEVEL_15,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_SCENE_LEVEL_15, "191 QUERY SCENE LEVEL 15", (byte) 1,
                    (byte) 191, true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_GROUPS_0_7,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_GROUPS_0_7, "192 QUERY GROUPS 0-7", (byte) 1, (byte) 192,
                    true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_GROUPS_8_15,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_GROUPS_8_15, "193 QUERY GROUPS 8-15", (byte) 1, (byte) 193,
                    true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_RANDOM_ADDRESS_H,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_RANDOM_ADDRESS_H, "194 QUERY RANDOM ADDRESS H", (byte) 1,
                    (byte) 194, true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_RANDOM_ADDRESS_M,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_RANDOM_ADDRESS_M, "195 QUERY RANDOM ADDRESS M", (byte) 1,
                    (byte) 195, true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_RANDOM_ADDRESS_L,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_RANDOM_ADDRESS_L, "196 QUERY RANDOM ADDRESS L", (byte) 1,
                    (byte) 196, true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_READ_MEMORY_LOCATION,
                new DaliCommand(dali_cmd_number.DALI_CMD_READ_MEMORY_LOCATION, "197 READ MEMORY LOCATION", (byte) 1,
                    (byte) 197, true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_APP_EXTENDED_224,
                new DaliCommand(dali_cmd_number.DALI_CMD_APP_EXTENDED_224, "224 APPLICATION EXTENDED CMD", (byte) 1,
                    (byte) 224, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_APP_EXTENDED_225,
                new DaliCommand(dali_cmd_number.DALI_CMD_APP_EXTENDED_225, "225 APPLICATION EXTENDED CMD", (byte) 1,
                    (byte) 225, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_APP_EXTENDED_226,
                new DaliCommand(dali_cmd_number.DALI_CMD_APP_EXTENDED_226, "226 APPLICATION EXTENDED CMD", (byte) 1,
                    (byte) 226, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_APP_EXTENDED_227,
                new DaliCommand(dali_cmd_number.DALI_CMD_APP_EXTENDED_227, "227 APPLICATION EXTENDED CMD", (byte) 1,
                    (byte) 227, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_APP_EXTENDED_228,
                new DaliCommand(dali_cmd_number.DALI_CMD_APP_EXTENDED_228, "228 APPLICATION EXTENDED CMD", (byte) 1,
                    (byte) 228, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_APP_EXTENDED_229,
                new DaliCommand(dali_cmd_number.DALI_CMD_APP_EXTENDED_229, "229 APPLICATION EXTENDED CMD", (byte) 1,
                    (byte) 229, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_APP_EXTENDED_230,
                new DaliCommand(dali_cmd_number.DALI_CMD_APP_EXTENDED_230, "230 APPLICATION EXTENDED CMD", (byte) 1,
                    (byte) 230, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_APP_EXTENDED_231,
                new DaliCommand(dali_cmd_number.DALI_CMD_APP_EXTENDED_231, "231 APPLICATION EXTENDED CMD", (byte) 1,
                    (byte) 231, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_APP_EXTENDED_232,
                new DaliCommand(dali_cmd_number.DALI_CMD_APP_EXTENDED_232, "232 APPLICATION EXTENDED CMD", (byte) 1,
                    (byte) 232, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_APP_EXTENDED_233,
                new DaliCommand(dali_cmd_number.DALI_CMD_APP_EXTENDED_233, "233 APPLICATION EXTENDED CMD", (byte) 1,
                    (byte) 233, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_APP_EXTENDED_234,
                new DaliCommand(dali_cmd_number.DALI_CMD_APP_EXTENDED_234, "234 APPLICATION EXTENDED CMD", (byte) 1,
                    (byte) 234, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_APP_EXTENDED_235,
                new DaliCommand(dali_cmd_number.DALI_CMD_APP_EXTENDED_235, "235 APPLICATION EXTENDED CMD", (byte) 1,
                    (byte) 235, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_APP_EXTENDED_236,
                new DaliCommand(dali_cmd_number.DALI_CMD_APP_EXTENDED_236, "236 APPLICATION EXTENDED CMD", (byte) 1,
                    (byte) 236, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_APP_EXTENDED_237,
                new DaliCommand(dali_cmd_number.DALI_CMD_APP_EXTENDED_237, "237 APPLICATION EXTENDED CMD", (byte) 1,
                    (byte) 237, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_APP_EXTENDED_238,
                new DaliCommand(dali_cmd_number.DALI_CMD_APP_EXTENDED_238, "238 APPLICATION EXTENDED CMD", (byte) 1,
                    (byte) 238, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_APP_EXTENDED_239,
                new DaliCommand(dali_cmd_number.DALI_CMD_APP_EXTENDED_239, "239 APPLICATION EXTENDED CMD", (byte) 1,
                    (byte) 239, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_APP_EXTENDED_240,
                new DaliCommand(dali_cmd_number.DALI_CMD_APP_EXTENDED_240, "240 APPLICATION EXTENDED CMD", (byte) 1,
                    (byte) 240, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_APP_EXTENDED_241,
                new DaliCommand(dali_cmd_number.DALI_CMD_APP_EXTENDED_241, "241 APPLICATION EXTENDED CMD", (byte) 1,
                    (byte) 241, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_APP_EXTENDED_242,
                new DaliCommand(dali_cmd_number.DALI_CMD_APP_EXTENDED_242, "242 APPLICATION EXTENDED CMD", (byte) 1,
                    (byte) 242, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_APP_EXTENDED_243,
                new DaliCommand(dali_cmd_number.DALI_CMD_APP_EXTENDED_243, "243 APPLICATION EXTENDED CMD", (byte) 1,
                    (byte) 243, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_APP_EXTENDED_244,
                new DaliCommand(dali_cmd_number.DALI_CMD_APP_EXTENDED_244, "244 APPLICATION EXTENDED CMD", (byte) 1,
                    (byte) 244, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_APP_EXTENDED_245,
                new DaliCommand(dali_cmd_number.DALI_CMD_APP_EXTENDED_245, "245 APPLICATION EXTENDED CMD", (byte) 1,
                    (byte) 245, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_APP_EXTENDED_246,
                new DaliCommand(dali_cmd_number.DALI_CMD_APP_EXTENDED_246, "246 APPLICATION EXTENDED CMD", (byte) 1,
                    (byte) 246, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_APP_EXTENDED_247,
                new DaliCommand(dali_cmd_number.DALI_CMD_APP_EXTENDED_247, "247 APPLICATION EXTENDED CMD", (byte) 1,
                    (byte) 247, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_APP_EXTENDED_248,
                new DaliCommand(dali_cmd_number.DALI_CMD_APP_EXTENDED_248, "248 APPLICATION EXTENDED CMD", (byte) 1,
                    (byte) 248, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_APP_EXTENDED_249,
                new DaliCommand(dali_cmd_number.DALI_CMD_APP_EXTENDED_249, "249 APPLICATION EXTENDED CMD", (byte) 1,
                    (byte) 249, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_APP_EXTENDED_250,
                new DaliCommand(dali_cmd_number.DALI_CMD_APP_EXTENDED_250, "250 APPLICATION EXTENDED CMD", (byte) 1,
                    (byte) 250, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_APP_EXTENDED_251,
                new DaliCommand(dali_cmd_number.DALI_CMD_APP_EXTENDED_251, "251 APPLICATION EXTENDED CMD", (byte) 1,
                    (byte) 251, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_APP_EXTENDED_252,
                new DaliCommand(dali_cmd_number.DALI_CMD_APP_EXTENDED_252, "252 APPLICATION EXTENDED CMD", (byte) 1,
                    (byte) 252, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_APP_EXTENDED_253,
                new DaliCommand(dali_cmd_number.DALI_CMD_APP_EXTENDED_253, "253 APPLICATION EXTENDED CMD", (byte) 1,
                    (byte) 253, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_APP_EXTENDED_254,
                new DaliCommand(dali_cmd_number.DALI_CMD_APP_EXTENDED_254, "254 APPLICATION EXTENDED CMD", (byte) 1,
                    (byte) 254, true, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_EXTENDED_VERSION_NUM,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_EXTENDED_VERSION_NUM, "255 QUERY EXTENDED VERSION NUM",
                    (byte) 1, (byte) 255, true, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_TERMINATE,
                new DaliCommand(dali_cmd_number.DALI_CMD_TERMINATE, "256 TERMINATE", (byte) 0xA1, (byte) 0, false, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_DATA_TRANSFER_REGISTER_DTR,
                new DaliCommand(dali_cmd_number.DALI_CMD_DATA_TRANSFER_REGISTER_DTR, "257 DATA TRANSFER REGISTER",
                    (byte) 0xA3, (byte) 0, false, true, false)
            },
            {
                dali_cmd_number.DALI_CMD_INITIALISE,
                new DaliCommand(dali_cmd_number.DALI_CMD_INITIALISE, "258 INITIALISE", (byte) 0xA5, (byte) 0, false, true,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RANDOMISE,
                new DaliCommand(dali_cmd_number.DALI_CMD_RANDOMISE, "259 RANDOMISE", (byte) 0xA7, (byte) 0, false, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_COMPARE,
                new DaliCommand(dali_cmd_number.DALI_CMD_COMPARE, "260 COMPARE", (byte) 0xA9, (byte) 0, false, false,
                    true)
            },
            {
                dali_cmd_number.DALI_CMD_WITHDRAW,
                new DaliCommand(dali_cmd_number.DALI_CMD_WITHDRAW, "261 WITHDRAW", (byte) 0xAB, (byte) 0, false, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_SEARCH_ADDR_H,
                new DaliCommand(dali_cmd_number.DALI_CMD_SEARCH_ADDR_H, "264 SEARCHADDRH", (byte) 0xB1, (byte) 0, false,
                    true, false)
            },
            {
                dali_cmd_number.DALI_CMD_SEARCH_ADDR_M,
                new DaliCommand(dali_cmd_number.DALI_CMD_SEARCH_ADDR_M, "265 SEARCHADDRM", (byte) 0xB3, (byte) 0, false,
                    true, false)
            },
            {
                dali_cmd_number.DALI_CMD_SEARCH_ADDR_L,
                new DaliCommand(dali_cmd_number.DALI_CMD_SEARCH_ADDR_L, "266 SEARCHADDRL", (byte) 0xB5, (byte) 0, false,
                    true, false)
            },
            {
                dali_cmd_number.DALI_CMD_PROGRAM_SHORT_ADDRESS,
                new DaliCommand(dali_cmd_number.DALI_CMD_PROGRAM_SHORT_ADDRESS, "267 PROGRAM SHORT ADDRESS", (byte) 0xB7,
                    (byte) 1, false, true, false)
            },
            {
                dali_cmd_number.DALI_CMD_VERIFY_SHORT_ADDRESS,
                new DaliCommand(dali_cmd_number.DALI_CMD_VERIFY_SHORT_ADDRESS, "268 VERIFY SHORT ADDRESS", (byte) 0xB9,
                    (byte) 1, false, true, false)
            },
            {
                dali_cmd_number.DALI_CMD_QUERY_SHORT_ADDRESS,
                new DaliCommand(dali_cmd_number.DALI_CMD_QUERY_SHORT_ADDRESS, "269 QUERY SHORT ADDRESS", (byte) 0xBB,
                    (byte) 0, false, false, true)
            },
            {
                dali_cmd_number.DALI_CMD_PHYSICAL_SELECTION,
                new DaliCommand(dali_cmd_number.DALI_CMD_PHYSICAL_SELECTION, "270 PHYSICAL SELECTION", (byte) 0xBD,
                    (byte) 0, false, false, false)
            },
            {
                dali_cmd_number.DALI_CMD_ENABLE_DEVICE_TYPE_X,
                new DaliCommand(dali_cmd_number.DALI_CMD_ENABLE_DEVICE_TYPE_X, "272 ENABLE DEVICE TYPE X", (byte) 0xC1,
                    (byte) 0, false, true, false)
            },
            {
                dali_cmd_number.DALI_CMD_DATA_TRANSFER_REGISTER_1,
                new DaliCommand(dali_cmd_number.DALI_CMD_DATA_TRANSFER_REGISTER_1, "273 DATA TRANSFER REGISTER 1",
                    (byte) 0xC3, (byte) 0, false, true, false)
            },
            {
                dali_cmd_number.DALI_CMD_DATA_TRANSFER_REGISTER_2,
                new DaliCommand(dali_cmd_number.DALI_CMD_DATA_TRANSFER_REGISTER_2, "274 DATA TRANSFER REGISTER 2",
                    (byte) 0xC5, (byte) 0, false, true, false)
            },
            {
                dali_cmd_number.DALI_CMD_WRITE_MEMORY_LOCATION,
                new DaliCommand(dali_cmd_number.DALI_CMD_WRITE_MEMORY_LOCATION, "275 WRITE MEMORY LOCATION", (byte) 0xC7,
                    (byte) 0, false, true, false)
            },
            // RESERVED
            {
                dali_cmd_number.DALI_CMD_RESERVED_10,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_10, "10 Reserved", (byte) 1, (byte) 10, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_11,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_11, "11 Reserved", (byte) 1, (byte) 11, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_12,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_12, "12 Reserved", (byte) 1, (byte) 12, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_13,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_13, "13 Reserved", (byte) 1, (byte) 13, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_14,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_14, "14 Reserved", (byte) 1, (byte) 14, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_15,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_15, "15 Reserved", (byte) 1, (byte) 15, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_34,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_34, "34 Reserved", (byte) 1, (byte) 34, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_35,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_35, "35 Reserved", (byte) 1, (byte) 35, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_36,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_36, "36 Reserved", (byte) 1, (byte) 36, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_37,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_37, "37 Reserved", (byte) 1, (byte) 37, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_38,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_38, "38 Reserved", (byte) 1, (byte) 38, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_39,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_39, "39 Reserved", (byte) 1, (byte) 39, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_40,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_40, "40 Reserved", (byte) 1, (byte) 40, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_41,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_41, "41 Reserved", (byte) 1, (byte) 41, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_48,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_48, "48 Reserved", (byte) 1, (byte) 48, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_49,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_49, "49 Reserved", (byte) 1, (byte) 49, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_50,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_50, "50 Reserved", (byte) 1, (byte) 50, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_51,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_51, "51 Reserved", (byte) 1, (byte) 51, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_52,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_52, "52 Reserved", (byte) 1, (byte) 52, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_53,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_53, "53 Reserved", (byte) 1, (byte) 53, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_54,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_54, "54 Reserved", (byte) 1, (byte) 54, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_55,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_55, "55 Reserved", (byte) 1, (byte) 55, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_56,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_56, "56 Reserved", (byte) 1, (byte) 56, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_57,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_57, "57 Reserved", (byte) 1, (byte) 57, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_58,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_58, "58 Reserved", (byte) 1, (byte) 58, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_59,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_59, "59 Reserved", (byte) 1, (byte) 59, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_60,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_60, "60 Reserved", (byte) 1, (byte) 60, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_61,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_61, "61 Reserved", (byte) 1, (byte) 61, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_62,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_62, "62 Reserved", (byte) 1, (byte) 62, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_63,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_63, "63 Reserved", (byte) 1, (byte) 63, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_130,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_130, "130 Reserved", (byte) 1, (byte) 130, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_131,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_131, "131 Reserved", (byte) 1, (byte) 131, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_132,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_132, "132 Reserved", (byte) 1, (byte) 132, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_133,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_133, "133 Reserved", (byte) 1, (byte) 133, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_134,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_134, "134 Reserved", (byte) 1, (byte) 134, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_135,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_135, "135 Reserved", (byte) 1, (byte) 135, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_136,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_136, "136 Reserved", (byte) 1, (byte) 136, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_137,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_137, "137 Reserved", (byte) 1, (byte) 137, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_138,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_138, "138 Reserved", (byte) 1, (byte) 138, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_139,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_139, "139 Reserved", (byte) 1, (byte) 139, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_140,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_140, "140 Reserved", (byte) 1, (byte) 140, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_141,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_141, "141 Reserved", (byte) 1, (byte) 141, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_142,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_142, "142 Reserved", (byte) 1, (byte) 142, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_143,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_143, "143 Reserved", (byte) 1, (byte) 143, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_158,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_158, "158 Reserved", (byte) 1, (byte) 158, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_159,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_159, "159 Reserved", (byte) 1, (byte) 159, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_166,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_166, "166 Reserved", (byte) 1, (byte) 166, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_167,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_167, "167 Reserved", (byte) 1, (byte) 167, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_168,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_168, "168 Reserved", (byte) 1, (byte) 168, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_169,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_169, "169 Reserved", (byte) 1, (byte) 169, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_170,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_170, "170 Reserved", (byte) 1, (byte) 170, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_171,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_171, "171 Reserved", (byte) 1, (byte) 170, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_172,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_172, "172 Reserved", (byte) 1, (byte) 171, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_173,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_173, "173 Reserved", (byte) 1, (byte) 172, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_174,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_174, "174 Reserved", (byte) 1, (byte) 173, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_175,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_175, "175 Reserved", (byte) 1, (byte) 174, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_198,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_198, "198 Reserved", (byte) 1, (byte) 198, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_199,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_199, "199 Reserved", (byte) 1, (byte) 199, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_200,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_200, "200 Reserved", (byte) 1, (byte) 200, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_201,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_201, "201 Reserved", (byte) 1, (byte) 201, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_202,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_202, "202 Reserved", (byte) 1, (byte) 202, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_203,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_203, "203 Reserved", (byte) 1, (byte) 203, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_204,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_204, "204 Reserved", (byte) 1, (byte) 204, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_205,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_205, "205 Reserved", (byte) 1, (byte) 205, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_206,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_206, "206 Reserved", (byte) 1, (byte) 206, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_207,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_207, "207 Reserved", (byte) 1, (byte) 207, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_208,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_208, "208 Reserved", (byte) 1, (byte) 208, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_209,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_209, "209 Reserved", (byte) 1, (byte) 209, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_210,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_210, "210 Reserved", (byte) 1, (byte) 210, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_211,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_211, "211 Reserved", (byte) 1, (byte) 211, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_212,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_212, "212 Reserved", (byte) 1, (byte) 212, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_213,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_213, "213 Reserved", (byte) 1, (byte) 213, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_214,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_214, "214 Reserved", (byte) 1, (byte) 214, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_215,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_215, "215 Reserved", (byte) 1, (byte) 215, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_216,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_216, "216 Reserved", (byte) 1, (byte) 216, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_217,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_217, "217 Reserved", (byte) 1, (byte) 217, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_218,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_218, "218 Reserved", (byte) 1, (byte) 218, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_219,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_219, "219 Reserved", (byte) 1, (byte) 219, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_220,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_220, "220 Reserved", (byte) 1, (byte) 220, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_221,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_221, "221 Reserved", (byte) 1, (byte) 221, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_222,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_222, "222 Reserved", (byte) 1, (byte) 222, true, false,
                    false)
            },
            {
                dali_cmd_number.DALI_CMD_RESERVED_223,
                new DaliCommand(dali_cmd_number.DALI_CMD_RESERVED_223, "223 Reserved", (byte) 1, (byte) 223, true, false,
                    false)
            },
        };

        /// <summary>
        /// Late subscribers get the log entries from the last 30 seconds only; anything older is
        /// dropped from the replay.
        /// </summary>
        protected ReplaySubject<LogEntry> _relayLogStream = new ReplaySubject<LogEntry>(TimeSpan.FromSeconds(30.0));

        /// <summary>
        /// Both values are kept as given, and Dispose disposes the communication object.
        /// </summary>
        public DaliDeviceServiceBase(T deviceInfo, U deviceCommunication)
        {
            // Neither argument is checked for null. DaliCommunication is dereferenced on the first
            // bus call, and Dispose is the one place that tests it for null before use.
            DaliCommunication = deviceCommunication;
            // Almost every log entry formats DeviceInfo with ToString. If a null device info is
            // stored here, the first logging call in any bus method throws NullReferenceException
            // before that method sends its first frame.
            DeviceInfo = deviceInfo;
        }

        /// <summary>
        /// Writes 0xFF into the DTR and then sends STORE DTR AS SHORT ADDRESS to one address, so
        /// that ballast drops its short address and shows up again in a later unassigned-only
        /// discovery.
        /// </summary>
        private void ClearDaliAdress(byte adress)
        {
            // The same local is reused for both lookups. Each lookup replaces the previous entry
            // before its bytes are read, so the order of lookup and send must stay paired.
            DaliCommand nextCommand = null;

            nextCommand =
                    daliConfiguration[dali_cmd_number.DALI_CMD_DATA_TRANSFER_REGISTER_DTR];
            // The DTR entry has first byte 0xA3 and code 0. The frame sent is therefore 0xA3
            // followed by the literal 0xFF data byte, and the table code is not used here. This
            // frame carries no target address, so it is not aimed at one ballast; the store below
            // picks the ballast.
            DaliCommunication.WriteDaliBusMessage(nextCommand.daliCommandAddr, 0xff);

            // Each log entry is pushed after its frame is sent. If WriteDaliBusMessage throws,
            // that entry and everything after it are skipped, and the exception goes to the
            // caller.
            _relayLogStream.OnNext(new LogEntry(Origin.Service, "Dali service", GetType().Name,
                       $"Transferred 0xff to dali ballast register for dali device {DeviceInfo.ToString()}", EventLogEntryType.Information));

            // The DTR write must reach the bus before the store command that reads it, so the 30
            // ms pause keeps the two frames in order.
            TaskEx.Delay(30).Wait();

            // STORE DTR AS SHORT ADDRESS has first byte 1 and code 128 (0x80). For address 3 the
            // second frame is 0x07 0x80, which tells ballast 3 alone to copy its DTR into its
            // short address.
            nextCommand =
                daliConfiguration[dali_cmd_number.DALI_CMD_STORE_DTR_AS_SHORT_ADDRESS];

            byte x;

            // Command frame for a single address: address 3 gives (3 << 1) | 1 = 0x07. The address
            // is expected to be 0..63; higher values lose bit 7 in the byte cast.
            x = (byte)((byte)(adress << 1) | 0x01);

            // No reply is read and no pause follows this frame. In SwitchAdresses the next call,
            // ChangeAddress, starts sending at once. In ResetAdress the rediscovery starts with
            // its own TERMINATE and a 30 ms wait.
            DaliCommunication.WriteDaliBusMessage(x, nextCommand.daliCommandCode);

            // The address in the message is the byte as passed in, before the shift, so a log
            // reader sees 3 and not the frame byte 0x07.
            _relayLogStream.OnNext(new LogEntry(Origin.Service, "Dali service", GetType().Name,
                      $"Clear dali ballast adresess {adress} for dali device {DeviceInfo.ToString()}", EventLogEntryType.Information));
        }

        /// <summary>
        /// Broadcast version of the address clear. It stores 0xFF as the short address in every
        /// ballast and then removes every ballast from groups 0 through 15, one frame per group.
        /// </summary>
        private void ClearAllDaliAdresses()
        {
            // Same DTR load as the single-address clear: frame 0xA3 0xFF. This time the store that
            // follows is broadcast, so every ballast on the bus takes the value.
            DaliCommand nextCommand =
                    daliConfiguration[dali_cmd_number.DALI_CMD_DATA_TRANSFER_REGISTER_DTR];

            DaliCommunication.WriteDaliBusMessage(nextCommand.daliCommandAddr, 0xff);

            _relayLogStream.OnNext(new LogEntry(Origin.Service, "Dali service", GetType().Name,
                             $"Transferred 0xff to dali ballast register for dali device {DeviceInfo.ToString()}", EventLogEntryType.Information));
            // The same 30 ms gap as in ClearDaliAdress separates loading the DTR from the store
            // that reads it.
            TaskEx.Delay(30).Wait();

            nextCommand =
                daliConfiguration[dali_cmd_number.DALI_CMD_STORE_DTR_AS_SHORT_ADDRESS];

            // STORE DTR AS SHORT ADDRESS has first byte 1, so 1 | 0xFE = 0xFF, which is the
            // broadcast command frame. Every REMOVE FROM GROUP below uses the same broadcast byte.
            DaliCommunication.WriteDaliBusMessage((byte)(nextCommand.daliCommandAddr | 0xFE), nextCommand.daliCommandCode);

            _relayLogStream.OnNext(new LogEntry(Origin.Service, "Dali service", GetType().Name,
                             $"Clear all dali ballast adresess for dali device {DeviceInfo.ToString()}", EventLogEntryType.Information));
            // These 60 ms pauses spread out the broadcasts so each one is sent before the next;
            // removing them would put up to 17 frames back to back on the bus.
            TaskEx.Delay(60).Wait();

            // REMOVE FROM GROUP 0 has code 112, so the broadcast frame is 0xFF 0x70. Each later
            // block moves the code up by one, ending at 127 (0x7F) for group 15. The sixteen
            // blocks together cover every group number the table defines.
            nextCommand =
                daliConfiguration[dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_0];

            DaliCommunication.WriteDaliBusMessage((byte)(nextCommand.daliCommandAddr | 0xFE), nextCommand.daliCommandCode);

            _relayLogStream.OnNext(new LogEntry(Origin.Service, "Dali service", GetType().Name,
                             $"Clear all dali ballasts from group 0 for dali device {DeviceInfo.ToString()}", EventLogEntryType.Information));
            // Every group block has the same shape: lookup, broadcast send, log entry, then a 60
            // ms pause. Only the enum member and the group number in the message text change.
            // Dropping or reordering a block changes which groups are cleared, and in what order
            // they are cleared.
            TaskEx.Delay(60).Wait();

            nextCommand =
                daliConfiguration[dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_1];

            DaliCommunication.WriteDaliBusMessage((byte)(nextCommand.daliCommandAddr | 0xFE), nextCommand.daliCommandCode);

            _relayLogStream.OnNext(new LogEntry(Origin.Service, "Dali service", GetType().Name,
                             $"Clear all dali ballasts from group 1 for dali device {DeviceInfo.ToString()}", EventLogEntryType.Information));
            TaskEx.Delay(60).Wait();

            nextCommand =
                daliConfiguration[dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_2];

            DaliCommunication.WriteDaliBusMessage((byte)(nextCommand.daliCommandAddr | 0xFE), nextCommand.daliCommandCode);

            _relayLogStream.OnNext(new LogEntry(Origin.Service, "Dali service", GetType().Name,
                             $"Clear all dali ballasts from group 2 for dali device {DeviceInfo.ToString()}", EventLogEntryType.Information));
            TaskEx.Delay(60).Wait();

            nextCommand =
               daliConfiguration[dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_3];

            DaliCommunication.WriteDaliBusMessage((byte)(nextCommand.daliCommandAddr | 0xFE), nextCommand.daliCommandCode);

            _relayLogStream.OnNext(new LogEntry(Origin.Service, "Dali service", GetType().Name,
                             $"Clear all dali ballasts from group 3 for dali device {DeviceInfo.ToString()}", EventLogEntryType.Information));
            TaskEx.Delay(60).Wait();

            nextCommand =
               daliConfiguration[dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_4];

            DaliCommunication.WriteDaliBusMessage((byte)(nextCommand.daliCommandAddr | 0xFE), nextCommand.daliCommandCode);

            _relayLogStream.OnNext(new LogEntry(Origin.Service, "Dali service", GetType().Name,
                             $"Clear all dali ballasts from group 4 for dali device {DeviceInfo.ToString()}", EventLogEntryType.Information));
            TaskEx.Delay(60).Wait();

            nextCommand =
               daliConfiguration[dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_5];

            DaliCommunication.WriteDaliBusMessage((byte)(nextCommand.daliCommandAddr | 0xFE), nextCommand.daliCommandCode);

            _relayLogStream.OnNext(new LogEntry(Origin.Service, "Dali service", GetType().Name,
                             $"Clear all dali ballasts from group 5 for dali device {DeviceInfo.ToString()}", EventLogEntryType.Information));
            TaskEx.Delay(60).Wait();

            nextCommand =
               daliConfiguration[dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_6];

            DaliCommunication.WriteDaliBusMessage((byte)(nextCommand.daliCommandAddr | 0xFE), nextCommand.daliCommandCode);

            _relayLogStream.OnNext(new LogEntry(Origin.Service, "Dali service", GetType().Name,
                             $"Clear all dali ballasts from group 6 for dali device {DeviceInfo.ToString()}", EventLogEntryType.Information));
            TaskEx.Delay(60).Wait();

            nextCommand =
               daliConfiguration[dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_7];

            DaliCommunication.WriteDaliBusMessage((byte)(nextCommand.daliCommandAddr | 0xFE), nextCommand.daliCommandCode);

            _relayLogStream.OnNext(new LogEntry(Origin.Service, "Dali service", GetType().Name,
                             $"Clear all dali ballasts from group 7 for dali device {DeviceInfo.ToString()}", EventLogEntryType.Information));
            TaskEx.Delay(60).Wait();

            nextCommand =
               daliConfiguration[dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_8];

            DaliCommunication.WriteDaliBusMessage((byte)(nextCommand.daliCommandAddr | 0xFE), nextCommand.daliCommandCode);

            _relayLogStream.OnNext(new LogEntry(Origin.Service, "Dali service", GetType().Name,
                             $"Clear all dali ballasts from group 8 for dali device {DeviceInfo.ToString()}", EventLogEntryType.Information));
            TaskEx.Delay(60).Wait();

            nextCommand =
               daliConfiguration[dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_9];

            DaliCommunication.WriteDaliBusMessage((byte)(nextCommand.daliCommandAddr | 0xFE), nextCommand.daliCommandCode);

            _relayLogStream.OnNext(new LogEntry(Origin.Service, "Dali service", GetType().Name,
                             $"Clear all dali ballasts from group 9 for dali device {DeviceInfo.ToString()}", EventLogEntryType.Information));
            TaskEx.Delay(60).Wait();

            nextCommand =
               daliConfiguration[dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_10];

            DaliCommunication.WriteDaliBusMessage((byte)(nextCommand.daliCommandAddr | 0xFE), nextCommand.daliCommandCode);

            _relayLogStream.OnNext(new LogEntry(Origin.Service, "Dali service", GetType().Name,
                             $"Clear all dali ballasts from group 10 for dali device {DeviceInfo.ToString()}", EventLogEntryType.Information));
            TaskEx.Delay(60).Wait();

            nextCommand =
               daliConfiguration[dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_11];

            DaliCommunication.WriteDaliBusMessage((byte)(nextCommand.daliCommandAddr | 0xFE), nextCommand.daliCommandCode);

            _relayLogStream.OnNext(new LogEntry(Origin.Service, "Dali service", GetType().Name,
                             $"Clear all dali ballasts from group 11 for dali device {DeviceInfo.ToString()}", EventLogEntryType.Information));
            TaskEx.Delay(60).Wait();

            nextCommand =
               daliConfiguration[dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_12];

            DaliCommunication.WriteDaliBusMessage((byte)(nextCommand.daliCommandAddr | 0xFE), nextCommand.daliCommandCode);

            _relayLogStream.OnNext(new LogEntry(Origin.Service, "Dali service", GetType().Name,
                             $"Clear all dali ballasts from group 12 for dali device {DeviceInfo.ToString()}", EventLogEntryType.Information));
            TaskEx.Delay(60).Wait();

            nextCommand =
               daliConfiguration[dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_13];

            DaliCommunication.WriteDaliBusMessage((byte)(nextCommand.daliCommandAddr | 0xFE), nextCommand.daliCommandCode);

            _relayLogStream.OnNext(new LogEntry(Origin.Service, "Dali service", GetType().Name,
                             $"Clear all dali ballasts from group 13 for dali device {DeviceInfo.ToString()}", EventLogEntryType.Information));
            TaskEx.Delay(60).Wait();

            nextCommand =
               daliConfiguration[dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_14];

            DaliCommunication.WriteDaliBusMessage((byte)(nextCommand.daliCommandAddr | 0xFE), nextCommand.daliCommandCode);

            _relayLogStream.OnNext(new LogEntry(Origin.Service, "Dali service", GetType().Name,
                             $"Clear all dali ballasts from group 14 for dali device {DeviceInfo.ToString()}", EventLogEntryType.Information));
            TaskEx.Delay(60).Wait();

            nextCommand =
               daliConfiguration[dali_cmd_number.DALI_CMD_REMOVE_FROM_GROUP_15];

            DaliCommunication.WriteDaliBusMessage((byte)(nextCommand.daliCommandAddr | 0xFE), nextCommand.daliCommandCode);

            _relayLogStream.OnNext(new LogEntry(Origin.Service, "Dali service", GetType().Name,
                             $"Clear all dali ballasts from group 15 for dali device {DeviceInfo.ToString()}", EventLogEntryType.Information));
            // The final pause means the method returns only after the last broadcast has had its
            // 60 ms. The total waiting is 30 + 17 × 60 = 1050 ms. ClearAndDiscoverDaliLoads adds
            // another 60 ms on top before discovery begins.
            TaskEx.Delay(60).Wait();

        }

        /// <summary>
        /// Moves a ballast from oldAddress to newAddress in two frames: first the new address is
        /// loaded into the DTR, then STORE DTR AS SHORT ADDRESS is sent to the old address. Nothing
        /// is read back to confirm the change.
        /// </summary>
        public virtual void ChangeAddress(byte oldAddress, byte newAddress)
        {
            // The log entry is written before any frame goes out, so it shows up even when the
            // first send then throws.
            _relayLogStream.OnNext(new LogEntry(Origin.Service, "Dali service", GetType().Name,
                              $"Change DALI address from {oldAddress} to {newAddress}", EventLogEntryType.Information));
            byte x, y;
            // The DTR entry has first byte 0xA3. The first frame is therefore 0xA3 followed by the
            // new-address byte computed below, in the same layout a short-address command byte
            // uses.
            var nextCommand = daliConfiguration[dali_cmd_number.DALI_CMD_DATA_TRANSFER_REGISTER_DTR];

            x = nextCommand.daliCommandAddr;
            // DTR code is 0, so y is the short-address byte: newAddress 5 gives (10 & 0x7F) | 1 =
            // 0x0B. Values above 63 wrap; 64 gives 0x01.
            y = (byte)((byte)(nextCommand.daliCommandCode | ((newAddress << 1 & 0x7F) | 0x01)));

            // This frame only loads the DTR and does not target one ballast. Nothing changes on
            // the bus until the store frame below tells the ballast at the old address to copy the
            // DTR.
            DaliCommunication.WriteDaliBusMessage(x, y);

            // No pause separates the DTR load from the store. SwitchAdresses waits 150 ms between
            // its successive ChangeAddress calls, and that wait is the only gap between them.
            nextCommand =
                 daliConfiguration[dali_cmd_number.DALI_CMD_STORE_DTR_AS_SHORT_ADDRESS];

            // Targets the old address: oldAddress 5 gives 1 | (10 & 0x7E) = 0x0B. The 0x7E mask
            // keeps the target within 0..63.
            x = (byte)(nextCommand.daliCommandAddr | ((byte)(oldAddress * 2)) & 0x7E);
            // Code 128 (0x80). Moving address 5 to 9 therefore sends 0xA3 0x13 and then 0x0B 0x80.
            // 0x13 comes from (18 & 0x7F) | 1, and 0x0B is 1 | 0x0A.
            y = nextCommand.daliCommandCode;

            // Nothing is read back and no list is updated. A caller that holds DaliDriverInfo
            // objects must set Adress itself, as SwitchAdresses does after each of its three
            // calls.
            DaliCommunication.WriteDaliBusMessage(x, y);
        }

        /// <summary>
        /// Lazy iterator. None of the bus traffic, including the first TERMINATE, happens until the
        /// caller enumerates it, and the final TERMINATE is sent only when the enumeration runs to
        /// the end. Each pass of the loop finds, programs and withdraws at most one ballast.
        /// </summary>
        protected virtual IEnumerable<DaliDriverInfo> DiscoverDaliBallasts(bool unAssignedOnly, StatusCounter statusCounter, IList<DaliDriverInfo> currentDaliAdresses)
        {
            // TERMINATE goes out as 0xA1 0x00, which in DALI ends any special addressing mode
            // before INITIALISE opens a new one. The public discovery methods send a TERMINATE of
            // their own first, so two arrive 30 ms apart.
            var nextCommand = daliConfiguration[dali_cmd_number.DALI_CMD_TERMINATE];
            DaliCommunication.WriteDaliBusMessage(nextCommand.daliCommandAddr, nextCommand.daliCommandCode);
            TaskEx.Delay(30).Wait();

            // With unassigned-only, INITIALISE is sent with 0xFF as its data byte; otherwise it
            // uses the table code of 0. The log texts give these two cases as only ballasts
            // without a short address versus all ballasts.
            if (unAssignedOnly == true)
            {
                // Both branches use the same INITIALISE entry, first byte 0xA5. They differ only
                // in the data byte: 0xA5 0xFF here, and 0xA5 0x00 in the other branch.
                nextCommand = daliConfiguration[dali_cmd_number.DALI_CMD_INITIALISE];
                DaliCommunication.WriteDaliBusMessage(nextCommand.daliCommandAddr, 0xFF);
                _relayLogStream.OnNext(new LogEntry(Origin.Service, "Dali service", GetType().Name,
                              $"Lock all dali ballasts whom are without a short adress for dali device {DeviceInfo.ToString()}", EventLogEntryType.Information));
            }
            else
            {
                nextCommand = daliConfiguration[dali_cmd_number.DALI_CMD_INITIALISE];
                DaliCommunication.WriteDaliBusMessage(nextCommand.daliCommandAddr, nextCommand.daliCommandCode);
                _relayLogStream.OnNext(new LogEntry(Origin.Service, "Dali service", GetType().Name,
                              $"Lock all dali ballasts for dali device {DeviceInfo.ToString()}", EventLogEntryType.Information));
            }
            // A 60 ms gap after INITIALISE lets it go out before RANDOMISE (0xA7 0x00) asks the
            // ballasts that took part to pick new random search addresses.
            TaskEx.Delay(60).Wait();

            // RANDOMISE follows INITIALISE so every ballast that takes part holds a fresh random
            // search address before the binary search in SetShortAdresses starts.
            nextCommand = daliConfiguration[dali_cmd_number.DALI_CMD_RANDOMISE];
            DaliCommunication.WriteDaliBusMessage(nextCommand.daliCommandAddr, nextCommand.daliCommandCode);
            _relayLogStream.OnNext(new LogEntry(Origin.Service, "Dali service", GetType().Name,
                              $"Generate a random number into the register for all locked dali ballasts for dali device {DeviceInfo.ToString()}", EventLogEntryType.Information));

            // Each pass runs one complete search through SetShortAdresses. There is no pass
            // counter, so the loop ends in one of three ways: the break on a 0 return, an
            // exception such as NoFreeDaliAdressAvailableException coming out of SetShortAdresses
            // or GetDaliBallastInfo, or the caller stopping the enumeration.
            while (true)
            {
                // The counter is only incremented here, never reset. It counts steps, not
                // ballasts: one per pass, plus one more for each mismatch and for each programmed
                // ballast.
                statusCounter.Counter++;

                // A 60 ms pause before each search round. This includes the first round, which
                // directly follows RANDOMISE.
                TaskEx.Delay(60).Wait();

                // A return of 0 means either no ballast answered or the 100-step cap in
                // SetShortAdresses was reached. Either way discovery ends here.
                if (SetShortAdresses(currentDaliAdresses) == 0)
                {
                    break;
                }

                // The ballast just programmed is still the one selected by the search, so QUERY
                // SHORT ADDRESS reads back the address it actually stored. The query is retried
                // once if there is no reply.
                nextCommand = daliConfiguration[dali_cmd_number.DALI_CMD_QUERY_SHORT_ADDRESS];

                // Both locals start at 0. WriteToDali zeroes its out values itself as well, so a
                // failed query leaves response at 0.
                byte response = 0;
                byte responseStatus = 0;
                // QUERY SHORT ADDRESS goes out as 0xBB 0x00, with no target byte. The ballast
                // still selected by the finished search answers, and the data byte of its reply
                // holds the address in the same shifted layout as the programmed byte.
                var hasAnswer = WriteToDali(nextCommand.daliCommandAddr, nextCommand.daliCommandCode, out response, out responseStatus);

                if (!hasAnswer)
                {
                    _relayLogStream.OnNext(new LogEntry(Origin.Service, "Dali service", GetType().Name,
                              $"Dali ballast did not return an expected short adress for dali device {DeviceInfo.ToString()}.", EventLogEntryType.Warning));
                    // Second and last attempt. Its result alone decides which branch below runs,
                    // and no pause separates it from the first try.
                    hasAnswer = WriteToDali(nextCommand.daliCommandAddr, nextCommand.daliCommandCode, out response, out responseStatus);
                }
                if (hasAnswer)
                {
                    // The reply has the address in bits 1..6: 0x0B gives 5.
                    var newAdress = (byte)(response >> 1);

                    // currentDaliAdresses does not yet hold this ballast, so GetNewDaliAddress
                    // returns the same address that SetShortAdresses just programmed. On a
                    // mismatch the ballast is not withdrawn, and the next pass searches again.
                    if (newAdress != GetNewDaliAddress(currentDaliAdresses))
                    {
                        // The mismatch is logged at Information level. The counter still advances,
                        // so progress keeps moving even though no ballast is yielded on this pass.
                        _relayLogStream.OnNext(new LogEntry(Origin.Service, "Dali service", GetType().Name,
                              $"Dali ballast program error short adress {newAdress}.", EventLogEntryType.Information));
                        statusCounter.Counter++;
                        continue;
                    }
                    // WITHDRAW takes the programmed ballast out of later COMPARE rounds, so the
                    // next search finds the next ballast instead.
                    nextCommand = daliConfiguration[dali_cmd_number.DALI_CMD_WITHDRAW];
                    // WITHDRAW goes out as 0xAB 0x00 with no reply read and no pause before the
                    // queries that GetDaliBallastInfo sends next.
                    DaliCommunication.WriteDaliBusMessage(nextCommand.daliCommandAddr, nextCommand.daliCommandCode);

                    // This re-reads type and version at the new address. When QUERY CONTROL GEAR
                    // gets no answer, GetDaliBallastInfo returns null and a bare info with only
                    // Adress set is used instead. A status 3 reply makes GetDaliBallastInfo throw
                    // DoubleAdressDetectedException, which nothing in this iterator catches, so
                    // the enumeration ends with that exception.
                    var info = GetDaliBallastInfo(newAdress) ?? new DaliDriverInfo() { Adress = newAdress };

                    _relayLogStream.OnNext(new LogEntry(Origin.Service, "Dali service", GetType().Name,
                              $"Dali ballast PROGRAMMED short adress {newAdress}.", EventLogEntryType.Information));
                    statusCounter.Counter++;
                    if (info != null)
                    {
                        // The caller must add the yielded info to currentDaliAdresses before
                        // resuming. Otherwise the next GetNewDaliAddress call hands out the same
                        // address again.
                        yield return info;
                    }

                    // This 15 ms pause sits after the yield. It runs only when the caller asks for
                    // the next item, so a caller that stops after one ballast never reaches it.
                    TaskEx.Delay(15).Wait();
                }
                else
                {
                    // After this warning the loop carries on into another search round; only a 0
                    // from SetShortAdresses ends it.
                    _relayLogStream.OnNext(new LogEntry(Origin.Service, "Dali service", GetType().Name,
                              $"Dali ballast did not return an expected short adress for dali device {DeviceInfo.ToString()}. The discovery will be aborted", EventLogEntryType.Warning));
                }
            }

            // This closing TERMINATE ends the session that INITIALISE opened. When no ballast
            // answered, SetShortAdresses has already sent one, so two go out back to back; when
            // the 100-step cap ended the search, this is the only one.
            nextCommand = daliConfiguration[dali_cmd_number.DALI_CMD_TERMINATE];
            DaliCommunication.WriteDaliBusMessage(nextCommand.daliCommandAddr, nextCommand.daliCommandCode);

            yield break;
        }
        /// <summary>
        /// Raised only through FirePropertyChanged, which SetDaliBallastLevel calls after every
        /// level frame, including the broadcast level sent at the end of each discovery.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Set once by the constructor. The setter is protected, so a derived class can replace the
        /// object; Dispose disposes whichever object is held at that moment.
        /// </summary>
        protected U DaliCommunication { get; set; }

        /// <summary>
        /// Plain wrapper over _deviceInfo, with no validation and no change notification.
        /// </summary>
        protected T DeviceInfo { get { return _deviceInfo; } set { _deviceInfo = value; } }

        /// <summary>
        /// Exposes the replay subject only as IObservable. Outside code can subscribe but cannot
        /// push entries; only this class and derived classes can call OnNext.
        /// </summary>
        public IObservable<LogEntry> LogStream => _relayLogStream;

        /// <summary>
        /// Explicit implementation, so code holding the interface gets the device info without
        /// needing to know T.
        /// </summary>
        DaliDeviceInfo IDaliDeviceService.DeviceInfo => (_deviceInfo);

        /// <summary>
        /// Left to each derived class. No method here calls it before sending frames, so bus
        /// methods run whatever it would return.
        /// </summary>
        public abstract bool IsDeviceConnected();

        /// <summary>
        /// The log stream is completed first, so subscribers see the end before the communication
        /// object is disposed.
        /// </summary>
        public virtual void Dispose()
        {
            // Under Rx replay rules, a subscriber added after completion still receives the
            // entries kept in the 30-second window, followed by the completion signal.
            _relayLogStream.OnCompleted();
            if (DaliCommunication != null)
            {
                DaliCommunication.Dispose();
            }
        }

        /// <summary>
        /// Finds only ballasts that have no short address yet. Known addresses come from
        /// currentInfos, which is copied, so the caller's list is not changed during the
        /// enumeration. Like all the discovery methods this is lazy, and the closing fade-time and
        /// level frames are sent only after full enumeration.
        /// </summary>
        public virtual IEnumerable<DaliDriverInfo> DiscoverDaliLoads(IList<DaliDriverInfo> currentInfos, StatusCounter statusCounter)
        {
            // Because the whole body is lazy, this entry is logged when enumeration starts, not
            // when the method is called.
            _relayLogStream.OnNext(new LogEntry(Origin.Service, "Dali service", GetType().Name, $"Search dali ballasts and discover new once for dali device {DeviceInfo.ToString()}", EventLogEntryType.Information));
            List<DaliDriverInfo> foundBallastInfos = new List<DaliDriverInfo>();
            // Seeding with the known ballasts keeps new addresses clear of ones already in use.
            foundBallastInfos.AddRange(currentInfos);

            // The counter ticks before and after the opening TERMINATE, so progress moves before
            // the first search starts.
            statusCounter.Counter++;
            var nextCommand = daliConfiguration[dali_cmd_number.DALI_CMD_TERMINATE];
            // TERMINATE is 0xA1 0x00. DiscoverDaliBallasts sends another after its own start, 30
            // ms after this one.
            DaliCommunication.WriteDaliBusMessage(nextCommand.daliCommandAddr, nextCommand.daliCommandCode);
            TaskEx.Delay(30).Wait();

            statusCounter.Counter++;

            // Passing foundBallastInfos instead of currentInfos means the list that
            // GetNewDaliAddress reads grows as each ballast is found. The caller's own list takes
            // no part in address choice after the copy.
            foreach (var ballastInfo in DiscoverDaliBallasts(true, statusCounter, foundBallastInfos))
            {
                // Added before yielding so the discovery loop sees this address as taken when it
                // picks the next one.
                foundBallastInfos.Add(ballastInfo);
                yield return ballastInfo;
            }

            // DTR entry, first byte 0xA3, code 0. ORing 0x00 keeps the code at 0, so the frame is
            // 0xA3 0x00 and the DTR holds 0.
            nextCommand = daliConfiguration[dali_cmd_number.DALI_CMD_DATA_TRANSFER_REGISTER_DTR];
            var daliCode = nextCommand.daliCommandCode |= 0x00;
            DaliCommunication.WriteDaliBusMessage(nextCommand.daliCommandAddr, daliCode);

            // STORE THE DTR AS FADE TIME has code 46 (0x2E).
            nextCommand = daliConfiguration[dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_FADE_TIME];
            // 1 | 0xFE = 0xFF, the broadcast command byte. The next frame, 0xFF 0x2E, makes every
            // ballast store the DTR value 0 as its fade time before the level frame below.
            var daliAdrr = nextCommand.daliCommandAddr |= 0xFE;
            DaliCommunication.WriteDaliBusMessage(daliAdrr, nextCommand.daliCommandCode);

            // Sends level 1 to broadcast address 0xFE, which SetDaliBallastLevel passes through
            // unchanged.
            SetDaliBallastLevel(0x01, 0xFE);
        }

        /// <summary>
        /// First polls all 64 short addresses for existing ballasts, then assigns addresses to
        /// ballasts that have none. Addresses found in the first step are excluded from those
        /// handed out in the second.
        /// </summary>
        public virtual IEnumerable<DaliDriverInfo> GetAndDiscoverDaliLoads(StatusCounter statusCounter)
        {
            // Same log text as DiscoverDaliLoads. The difference is that known ballasts come from
            // polling the bus, not from a list the caller passes in.
            _relayLogStream.OnNext(new LogEntry(Origin.Service, "Dali service", GetType().Name, $"Search dali ballasts and discover new once for dali device {DeviceInfo.ToString()}", EventLogEntryType.Information));
            // Starts empty and is filled by both phases, so the discovery phase avoids every
            // address the poll has just found.
            List<DaliDriverInfo> foundBallastInfos = new List<DaliDriverInfo>();

            statusCounter.Counter++;
            var nextCommand = daliConfiguration[dali_cmd_number.DALI_CMD_TERMINATE];
            DaliCommunication.WriteDaliBusMessage(nextCommand.daliCommandAddr, nextCommand.daliCommandCode);
            TaskEx.Delay(30).Wait();

            statusCounter.Counter++;
            // Polling yields as it goes, so a caller sees existing ballasts before any new address
            // is assigned. A double address met here is cleared inside GetCurrentBallastInfos, and
            // those ballasts then take part in the unassigned-only discovery below.
            foreach (var ballastInfo in GetCurrentBallastInfos(statusCounter))
            {
                foundBallastInfos.Add(ballastInfo);
                yield return ballastInfo;
            }

            // One tick marks the change from polling to searching.
            statusCounter.Counter++;

            // true sends INITIALISE with data 0xFF. The log text calls this locking only ballasts
            // without a short address, which keeps the ballasts just polled out of the search.
            foreach (var ballastInfo in DiscoverDaliBallasts(true, statusCounter, foundBallastInfos))
            {
                foundBallastInfos.Add(ballastInfo);
                yield return ballastInfo;
            }

            // Same closing sequence as DiscoverDaliLoads: DTR loaded with 0, a broadcast store as
            // fade time (0xFF 0x2E), then level 1 broadcast.
            nextCommand = daliConfiguration[dali_cmd_number.DALI_CMD_DATA_TRANSFER_REGISTER_DTR];
            var daliCode = nextCommand.daliCommandCode |= 0x00;
            DaliCommunication.WriteDaliBusMessage(nextCommand.daliCommandAddr, daliCode);

            nextCommand = daliConfiguration[dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_FADE_TIME];
            var daliAdrr = nextCommand.daliCommandAddr |= 0xFE;
            DaliCommunication.WriteDaliBusMessage(daliAdrr, nextCommand.daliCommandCode);

            SetDaliBallastLevel(0x01, 0xFE);
        }

        /// <summary>
        /// Clears every short address and group membership on the bus, then addresses all ballasts
        /// from scratch starting at 0.
        /// </summary>
        public virtual IEnumerable<DaliDriverInfo> ClearAndDiscoverDaliLoads(StatusCounter statusCounter)
        {
            _relayLogStream.OnNext(new LogEntry(Origin.Service, "Dali service", GetType().Name, $"Reset all dali ballasts for dali device {DeviceInfo.ToString()}", EventLogEntryType.Information));

            // Starts empty because every address is wiped first. GetNewDaliAddress therefore hands
            // out 0, 1, 2 and so on, in the order the search finds ballasts.
            List<DaliDriverInfo> foundBallastInfos = new List<DaliDriverInfo>();

            // Three counter ticks happen before any clear frame is sent. Only the first is
            // separated from the others by bus traffic.
            statusCounter.Counter++;
            var nextCommand = daliConfiguration[dali_cmd_number.DALI_CMD_TERMINATE];
            DaliCommunication.WriteDaliBusMessage(nextCommand.daliCommandAddr, nextCommand.daliCommandCode);
            TaskEx.Delay(30).Wait();

            statusCounter.Counter++;

            statusCounter.Counter++;
            // The clear must finish before INITIALISE and RANDOMISE. Otherwise ballasts could keep
            // old addresses that collide with the newly assigned ones.
            ClearAllDaliAdresses();
            // Another 60 ms on top of the pause that ClearAllDaliAdresses already ends with, so at
            // least 120 ms pass between the last group broadcast and the TERMINATE that opens
            // discovery.
            TaskEx.Delay(60).Wait();

            // false sends INITIALISE with data 0x00. The log text calls this locking all ballasts,
            // so ballasts with and without an address join the search.
            foreach (var ballastInfo in DiscoverDaliBallasts(false, statusCounter, foundBallastInfos))
            {
                foundBallastInfos.Add(ballastInfo);
                yield return ballastInfo;
            }

            // Closing sequence identical to the other discovery methods: DTR 0, broadcast
            // fade-time store, level 1 to all.
            nextCommand = daliConfiguration[dali_cmd_number.DALI_CMD_DATA_TRANSFER_REGISTER_DTR];
            var daliCode = nextCommand.daliCommandCode |= 0x00;
            DaliCommunication.WriteDaliBusMessage(nextCommand.daliCommandAddr, daliCode);

            nextCommand = daliConfiguration[dali_cmd_number.DALI_CMD_STORE_THE_DTR_AS_FADE_TIME];
            var daliAdrr = nextCommand.daliCommandAddr |= 0xFE;
            DaliCommunication.WriteDaliBusMessage(daliAdrr, nextCommand.daliCommandCode);

            SetDaliBallastLevel(0x01, 0xFE);
        }

        /// <summary>
        /// Probes short addresses 0..63 one at a time, with a 60 ms gap after each probe. An
        /// address whose reply has status 3 is treated as held by more than one ballast: its
        /// address is cleared and nothing is yielded for it, so a later unassigned-only discovery
        /// can readdress those ballasts.
        /// </summary>
        IEnumerable<DaliDriverInfo> GetCurrentBallastInfos(StatusCounter statusCounter)
        {
            // A byte counter is enough because the loop stops at 0x40 (64), far below the byte
            // limit.
            byte index = 0;
            while (index < 0x40)
            {
                // Two ticks per probed address, one here and one after the probe, so a full scan
                // adds 128 to the counter.
                statusCounter.Counter++;
                _relayLogStream.OnNext(new LogEntry(Origin.Service, "Dali service", GetType().Name, $"Try retrieve dali ballast {index} for dali device {DeviceInfo.ToString()}", EventLogEntryType.Information));
                DaliDriverInfo ballastInfo = null;
                // Only DoubleAdressDetectedException is caught. Any other exception from
                // GetDaliBallastInfo passes out and ends the enumeration partway through the scan.
                try
                {
                    ballastInfo = GetDaliBallastInfo(index);
                }
                catch (DoubleAdressDetectedException e)
                {
                    // The shared address is cleared with a 30 ms gap inside ClearDaliAdress.
                    // ballastInfo stays null, so nothing is yielded for this index and the scan
                    // moves on.
                    ClearDaliAdress(e.DoubleAdress);
                }

                if (ballastInfo != null)
                {
                    _relayLogStream.OnNext(new LogEntry(Origin.Service, "Dali service", GetType().Name, $"Found dali ballast {index} for dali device {DeviceInfo.ToString()}", EventLogEntryType.Information));
                    yield return ballastInfo;
                }

                statusCounter.Counter++;
                // With 64 probes, the pauses alone add 64 × 60 = 3840 ms. On top of that comes the
                // time for up to three queries per answering address.
                TaskEx.Delay(60).Wait();
                ballastInfo = null;
                index++;
            }
            yield break;
        }

        /// <summary>
        /// Picks the highest address from 63 down to 0 that no ballast in the list uses; for
        /// example, with 63 and 62 taken it returns 61. It throws when all 64 are taken.
        /// </summary>
        byte FindHighestFreeAddress(IList<DaliDriverInfo> currentDaliBallasts)
        {
            // This scans downward, so free slots at the top are used first. It picks from the
            // opposite end to GetNewDaliAddress, which counts up from 0; this keeps the temporary
            // slot of a swap away from addresses that discovery would hand out.
            for (int i = 63; i >= 0; i--)
            {
                // OfType drops null entries, so a null in the list is skipped instead of throwing.
                // Each Any walks the whole list, so a full miss costs 64 passes.
                if (currentDaliBallasts.OfType<DaliDriverInfo>().Any(x => x.Adress == i))
                    continue;
                return (byte)i;
            }
            // SwitchAdresses catches this exception and uses it to pick its clear-and-rediscover
            // fallback.
            throw new NoFreeDaliAdressAvailableException("Could not determine any free dali ballast adress");
        }

        /// <summary>
        /// Returns null when the address does not answer QUERY CONTROL GEAR. Type and Version keep
        /// their defaults when their own queries get no reply.
        /// </summary>
        public DaliDriverInfo GetDaliBallastInfo(byte daliIndex)
        {

            byte data;
            byte responseCode;
            // QUERY CONTROL GEAR has code 145 (0x91). Only this first query decides whether an
            // info object is built at all.
            DaliCommand nextCommand = daliConfiguration[dali_cmd_number.DALI_CMD_QUERY_CONTROL_GEAR];

            byte commandAddress = nextCommand.daliCommandAddr;
            // The query goes to one short address: index 5 gives 1 | 0x0A = 0x0B.
            commandAddress |= (byte)(daliIndex << 1);

            // A status of 0 or 1, or an exception swallowed in WriteToDali, all end up in the null
            // return below. Callers cannot tell a silent address from a failed transfer.
            var hasAnswer = WriteToDali(commandAddress, nextCommand.daliCommandCode, out data, out responseCode);

            if (hasAnswer)
            {

                // Status 3 from WriteToDali is read as a collision between several repliers on
                // this address.
                if (responseCode == 3)
                    throw new DoubleAdressDetectedException($"Double adressing found on adress {daliIndex}", daliIndex);

                // Type and Version are filled in from two more queries at the same address, each
                // set only when its own query answers.
                var ballast = new DaliDriverInfo() { Adress = daliIndex };

                // QUERY DEVICE TYPE, code 153 (0x99), sent to the same shifted address byte.
                nextCommand = daliConfiguration[dali_cmd_number.DALI_CMD_QUERY_DEVICE_TYPE];

                commandAddress = nextCommand.daliCommandAddr;
                commandAddress |= (byte)(daliIndex << 1);

                // Only the first query checks for status 3. These two accept the data byte from
                // either answering status.
                if (WriteToDali(commandAddress, nextCommand.daliCommandCode, out data, out responseCode))
                    ballast.Type = data;

                // QUERY VERSION NUMBER, code 151 (0x97).
                nextCommand = daliConfiguration[dali_cmd_number.DALI_CMD_QUERY_VERSION_NUMBER];

                commandAddress = nextCommand.daliCommandAddr;
                commandAddress |= (byte)(daliIndex << 1);

                if (WriteToDali(commandAddress, nextCommand.daliCommandCode, out data, out responseCode))
                    ballast.Version = data;

                return ballast;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Lowest free address, given that the scan walks the list in address order. For example,
        /// {0, 1, 3} gives 2, an empty list gives 0, and {0..63} gives 64.
        /// </summary>
        private byte GetNewDaliAddress(IList<DaliDriverInfo> daliBallastInfos)
        {
            byte newAdress = 0x00;

            // Sorting matters: {3, 0, 1} sorted to {0, 1, 3} gives 2. Duplicate addresses each
            // advance the counter, so {0, 0, 1} gives 3. Addresses below the counter never stop
            // the scan.
            foreach (var addr in daliBallastInfos.ToList().OrderBy(x => x.Adress))
            {
                if (newAdress < addr.Adress)
                {
                    break;
                }
                newAdress = (byte)(newAdress + 1);
            }

            return newAdress;
        }

        /// <summary>
        /// Sends a direct arc power level. DAPC has first byte 0, so bit 0 stays clear. Broadcast
        /// 0xFE is kept as is; any other address becomes address * 2 masked to 0..63, so address 5
        /// gives 0x0A.
        /// </summary>
        public virtual void SetDaliBallastLevel(byte level, byte ballastAdress)
        {
            // The NO_COMMAND entry has first byte 0 and code 0, so x starts at 0 and only the
            // address bits are added.
            DaliCommand nextCommand =
                daliConfiguration[dali_cmd_number.DALI_CMD_NO_COMMAND];
            byte x;
            x = nextCommand.daliCommandAddr;

            if (ballastAdress == 0xFE)
                x |= 0xfe;
            else
                x |= (byte)(0x7E & ((byte)(ballastAdress * 2)));

            // level goes out unchanged as the second byte: level 1 to address 5 is 0x0A 0x01, and
            // to broadcast it is 0xFE 0x01.
            DaliCommunication.WriteDaliBusMessage(x, level);
            // Raised after every level write, whatever the target, with property name "Level".
            FirePropertyChanged("Level");
        }

        /// <summary>
        /// Binary search over 24-bit random addresses. It returns 1 after programming exactly one
        /// ballast, and 0 when none answer or after 100 steps. random_adr is the current probe,
        /// random_adr_high is the lowest probe that got an answer (0x1000000 means none yet), and
        /// temp_adr_high is the lower bound.
        /// </summary>
        private int SetShortAdresses(IList<DaliDriverInfo> currentDaliAdresses)
        {
            DaliCommand nextCommand = null;
            // search_adr mirrors the three SEARCHADDR bytes last sent. Starting at 0 makes each
            // byte of the first probe count as changed unless that byte of the probe is itself 0.
            UInt32 search_adr = 0x000000;
            // The first probe is the top of the 24-bit range, so any ballast still taking part
            // answers the first COMPARE.
            UInt32 random_adr = 0xFFFFFF;
            UInt32 random_adr_high = 0x1000000;
            UInt32 temp_adr_high = 0;

            // Each step sends one SEARCHADDR byte or one COMPARE, so 100 steps cap the bus time
            // per ballast; hitting the cap returns 0 and stops discovery.
            uint tryContinueCounter = 0;
            while (true)
            {
                // Every pass counts, whether it sends one address byte or a COMPARE. A probe that
                // changes all three bytes therefore uses four of the 100 steps.
                tryContinueCounter++;

                if (tryContinueCounter > 100)
                {
                    return 0;
                }
                // Only bytes that differ from the last ones sent are written, low byte first, and
                // COMPARE runs only once all three match. The first probe, 0xFFFFFF, therefore
                // needs three writes.
                if ((byte)(search_adr & 0x0000ff) != (byte)(random_adr & 0x0000ff))
                {
                    // The mask keeps the high and middle bytes and replaces only the low one, so
                    // search_adr stays equal to what the ballasts hold.
                    search_adr &= 0xffff00;
                    search_adr |= random_adr & 0x0000ff;
                            // SEARCHADDRL has first byte 0xB5. The data byte is the low byte of
                            // the probe, for example 0xB5 0xFF for the first probe.
                            nextCommand = daliConfiguration[dali_cmd_number.DALI_CMD_SEARCH_ADDR_L];
                    DaliCommunication.WriteDaliBusMessage(nextCommand.daliCommandAddr, (byte)(search_adr & 0x0000ff));
                    // Each address-byte write is followed by 30 ms, so a fully new 24-bit probe
                    // costs 90 ms before its COMPARE.
                    TaskEx.Delay(30).Wait();
                }
                else if ((byte)((search_adr >> 8) & 0x0000ff) != (byte)((random_adr >> 8) & 0x0000ff))
                {
                    search_adr &= 0xff00ff;
                    search_adr |= random_adr & 0x00ff00;
                    // SEARCHADDRM has first byte 0xB3 and carries bits 8 to 15 of the probe.
                    nextCommand = daliConfiguration[dali_cmd_number.DALI_CMD_SEARCH_ADDR_M];
                    DaliCommunication.WriteDaliBusMessage(nextCommand.daliCommandAddr, (byte)((search_adr >> 8) & 0x0000ff));
                    TaskEx.Delay(30).Wait();
                }
                else if ((byte)((search_adr >> 16) & 0x0000ff) != (byte)((random_adr >> 16) & 0x0000ff))
                {
                    search_adr &= 0x00ffff;
                    search_adr |= random_adr & 0xff0000;
                    // SEARCHADDRH has first byte 0xB1 and carries bits 16 to 23 of the probe.
                    nextCommand = daliConfiguration[dali_cmd_number.DALI_CMD_SEARCH_ADDR_H];
                    DaliCommunication.WriteDaliBusMessage(nextCommand.daliCommandAddr, (byte)((search_adr >> 16) & 0x0000ff));
                    TaskEx.Delay(30).Wait();
                }
                else
                {
                    byte response = 0;
                    // nextSubmDevice receives the reply status from WriteToDali. The log line
                    // prints it as the device code, next to the data byte.
                    byte nextSubmDevice = 0;

                    nextCommand =
                         daliConfiguration[dali_cmd_number.DALI_CMD_COMPARE];



                    // COMPARE goes out as 0xA9 0x00. In DALI, ballasts whose random address is at
                    // or below the search address answer. Status 2 or 3 counts as an answer here,
                    // even when several ballasts reply at once.
                    var hasAnswer = WriteToDali(nextCommand.daliCommandAddr, nextCommand.daliCommandCode, out response, out nextSubmDevice);

                    _relayLogStream.OnNext(new LogEntry(Origin.Service, "Dali service", GetType().Name,
                              $"Compared generated random adress with search adress 0x{search_adr:X6} for dali device {DeviceInfo.ToString()}. ballast response= {response} device code={nextSubmDevice}", EventLogEntryType.Information));
                    // The same text also goes to the console, whether or not anyone subscribes to
                    // the log stream.
                    Console.WriteLine($"Compared generated random adress with search adress 0x{search_adr:X6} for dali device {DeviceInfo.ToString()}. ballast response= {response} device code={nextSubmDevice}");
                    // A probe of 0 with no answer so far means no ballast holds any address, so
                    // the search ends. Once the sentinel is still set, the halving below always
                    // reaches 0.
                    if ((random_adr_high == 0x1000000) && (search_adr == 0))
                    {
                        nextCommand =
                               daliConfiguration[dali_cmd_number.DALI_CMD_TERMINATE];
                        // This TERMINATE closes the session before returning, so
                        // DiscoverDaliBallasts' own closing TERMINATE becomes a second one.
                        DaliCommunication.WriteDaliBusMessage(nextCommand.daliCommandAddr, nextCommand.daliCommandCode);
                        _relayLogStream.OnNext(new LogEntry(Origin.Service, "Dali service", GetType().Name,
                              $"Nobody answered, no more 'not yet found' DALI slaves connected on the bus dali device {DeviceInfo.ToString()}. because there was not a device listening at the end adress ", EventLogEntryType.Information));
                        TaskEx.Delay(30).Wait();
                        return 0;
                    }
                    else
                    {
                        if (hasAnswer)
                        {
                            // The answered probe becomes the new upper bound. The lowest random
                            // address still in the search lies at or below it.
                            random_adr_high = search_adr;

                            // An answer at the lower bound means the range has narrowed to a
                            // single address, so the selected ballast is the one whose random
                            // address equals the probe.
                            if (random_adr_high == temp_adr_high)
                            {
                                // 64 short addresses exist, so a 65th ballast cannot be given one.
                                if (currentDaliAdresses.Count < 64)
                                {
                                    // This uses the list as it stands now. DiscoverDaliBallasts
                                    // calls the same function after the read-back, and both must
                                    // give the same value; they do, because nothing is added in
                                    // between.
                                    var newAdress = GetNewDaliAddress(currentDaliAdresses);
                                            nextCommand =
                                            daliConfiguration[dali_cmd_number.DALI_CMD_PROGRAM_SHORT_ADDRESS];
                                    // PROGRAM SHORT ADDRESS data byte: address 2 gives (2 << 1) |
                                    // 1 = 0x05.
                                    DaliCommunication.WriteDaliBusMessage(nextCommand.daliCommandAddr, (byte)((newAdress << 1) | 1));
                                    Console.WriteLine($"Dali device found {newAdress}");
                                    TaskEx.Delay(30).Wait();
                                    // The programmed ballast stays selected and is not withdrawn
                                    // here. DiscoverDaliBallasts queries its short address and
                                    // withdraws it after this return.
                                    return 1;
                                }
                                else
                                {
                                    _relayLogStream.OnNext(new LogEntry(Origin.Service, "Dali service", GetType().Name,
                              $"Too many dali ballasts on bus for dali device {DeviceInfo.ToString()}", EventLogEntryType.Warning));
                                    nextCommand =
                   daliConfiguration[dali_cmd_number.DALI_CMD_TERMINATE];
                                    // TERMINATE goes out before the throw, so the bus leaves the
                                    // addressing session. The exception passes up through
                                    // DiscoverDaliBallasts to whatever code is enumerating.
                                    DaliCommunication.WriteDaliBusMessage(nextCommand.daliCommandAddr, nextCommand.daliCommandCode);
                                    throw new NoFreeDaliAdressAvailableException("Could not determine any free dali ballast adress");
                                }
                            }
                            // Next probe is the midpoint below the answered probe: lower bound 0
                            // and answer at 0x7FFFFF give 0x800000 - 0x400000 - 1 = 0x3FFFFF.
                            random_adr = (random_adr_high + 1) - ((random_adr_high + 1 - temp_adr_high) / 2) - 1;
                            TaskEx.Delay(15).Wait();
                        }
                        else
                        {
                            if (random_adr_high == 0x1000000)
                            {
                                // No answer yet, so the probe is halved: 0xFFFFFF gives 0x7FFFFF
                                // and 0 gives 0xFFFFFFFF as uint arithmetic. The sentinel check
                                // catches a probe of 0 before this line is reached again.
                                random_adr = ((random_adr + 1) / 2) - 1;
                            }
                            else
                            {
                                // No reply means every random address is above the probe, so the
                                // lower bound moves to probe + 1 and the next probe is the
                                // midpoint up to the lowest answered probe.
                                temp_adr_high = search_adr + 1;

                                // When the bounds meet, the single remaining address is probed
                                // directly: lower bound 0x400000 and answered 0x400000 give a
                                // probe of 0x400000. Otherwise the midpoint is used, so 0x400000
                                // and 0x7FFFFF give 0x400000 + 0x200000 - 1 = 0x5FFFFF.
                                if (random_adr_high == temp_adr_high)
                                    random_adr = temp_adr_high;
                                else
                                    random_adr = temp_adr_high + ((random_adr_high + 1 - temp_adr_high) / 2) - 1;

                                TaskEx.Delay(15).Wait();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Swaps two ballasts' addresses through a free address when one exists. When all 64 are
        /// taken, it clears the swap target's address instead, moves the selected ballast onto it,
        /// and rediscovers the cleared ballast, which then gets the lowest free address, normally
        /// the selected ballast's old one.
        /// </summary>
        public IList<DaliDriverInfo> SwitchAdresses(DaliDriverInfo selectedBallast, DaliDriverInfo toSwapBallast, IList<DaliDriverInfo> currentBallasts)
        {
            //Find a free adress
            try
            {
                // The highest free address serves as the temporary slot. The list has to match the
                // bus, because an address missing from the list could still be in use by a ballast
                // on the bus.
                byte adres = FindHighestFreeAddress(currentBallasts);
                SwitchAdresses(selectedBallast, toSwapBallast, adres);
                // The list is returned unchanged. Only Adress on the two info objects has been
                // changed, by the three-step overload.
                return currentBallasts;
            }
            catch (NoFreeDaliAdressAvailableException)
            {
                byte temp = selectedBallast.Adress;

                // The target's address must be cleared before ChangeAddress. Otherwise two
                // ballasts would share it.
                ClearDaliAdress(toSwapBallast.Adress);
                // Removing the target from the list frees its address there. The selected ballast
                // still holds its old address in the list until the next assignment.
                currentBallasts.Remove(toSwapBallast);
                // This runs with no pause after ClearDaliAdress, so the clear's store frame is
                // followed directly by this DTR load.
                ChangeAddress(selectedBallast.Adress, toSwapBallast.Adress);

                // Updating the info before discovery makes the list show the target address as
                // taken, so GetNewDaliAddress will not hand it out again.
                selectedBallast.Adress = toSwapBallast.Adress;

                // Enumerated fully here, so the closing TERMINATE and broadcast frames in
                // DiscoverDaliLoads are sent.
                var foundLoadInfos = DiscoverDaliLoads(currentBallasts, new StatusCounter());
                // The iterator adds each ballast to its own copy of the list. The caller's list
                // only gets the ballast here, once it is yielded.
                foreach (var item in foundLoadInfos)
                {
                    currentBallasts.Add(item);
                }

                return currentBallasts;
            }
        }

        /// <summary>
        /// Clears one ballast's address and rediscovers it. Because the address it just left is now
        /// free, it normally gets that address back, or a lower free one.
        /// </summary>
        public IList<DaliDriverInfo> ResetAdress(DaliDriverInfo selectedBallast, IList<DaliDriverInfo> currentBallasts)
        {

            ClearDaliAdress(selectedBallast.Adress);
            // Remove uses the list's equality for DaliDriverInfo. If it finds no match, the old
            // entry stays, and its address counts as taken during rediscovery.
            currentBallasts.Remove(selectedBallast);

            // A new StatusCounter is used, so the steps of this run are not reported to any
            // counter the caller holds.
            var foundLoadInfos = DiscoverDaliLoads(currentBallasts, new StatusCounter());

            foreach (var item in foundLoadInfos)
            {
                currentBallasts.Add(item);
            }
            // The same list object comes back, now holding the rediscovered entry in place of the
            // removed one. If the ballast did not answer, the list simply lacks that entry.
            return currentBallasts;
        }

        /// <summary>
        /// Three-step swap through freeAdress, which must not be in use on the bus: A goes to the
        /// free address, B goes to A's old address, then A goes to B's old address. For example, A
        /// = 3, B = 7 and free = 63 give 3→63, 7→3, 63→7. The info objects are updated after each
        /// step so they match the bus.
        /// </summary>
        public void SwitchAdresses(DaliDriverInfo selectedBallast, DaliDriverInfo toSwapBallast, byte freeAdress)
        {
            // Both original addresses are saved first, because the info objects are overwritten as
            // the steps run.
            byte originalSelectedAdress = selectedBallast.Adress;
            byte originalToSwapAdress = toSwapBallast.Adress;

            // Change selected ballast adress to a free adress
            ChangeAddress(selectedBallast.Adress, freeAdress);

            selectedBallast.Adress = freeAdress;

            // Each ChangeAddress writes the DTR and then stores it; the 150 ms pause lets one
            // address change finish before the next one reuses the DTR.
            TaskEx.Delay(150).Wait();

            // Change ballast to switch to original selected ballast adress
            ChangeAddress(toSwapBallast.Adress, originalSelectedAdress);

            toSwapBallast.Adress = originalSelectedAdress;

            // The second 150 ms pause means the whole swap waits at least 300 ms, not counting the
            // bus time of six frames.
            TaskEx.Delay(150).Wait();
            //Change selected ballast to new adress from ballast to switch
            ChangeAddress(selectedBallast.Adress, originalToSwapAdress);

            selectedBallast.Adress = (originalToSwapAdress);
        }

        /// <summary>
        /// Empty by default. It is virtual, and no member of this class calls it.
        /// </summary>
        public virtual void RestoreDaliDriverState() { }

        /// <summary>
        /// True only when the reply status is 2 or 3; status 3 is the one GetDaliBallastInfo reads
        /// as a double address. Any exception from the communication layer gives false with
        /// response and status left at 0.
        /// </summary>
        bool WriteToDali(byte daliAddress, byte daliCommand, out byte response, out byte responseStatus)
        {
            bool hasAnswer = false;
            // line builds a hex dump of the reply: status 2 with data 0x0B gives " Input  Report
            // Data : 02 0B ".
            String line = null;

            // C# requires out parameters to be assigned on every path. Assigning them before the
            // try covers the catch path too.
            response = 0;
            responseStatus = 0;
            try
            {
                // Item1 is the reply status and Item2 the data byte.
                Tuple<byte, byte> rc = DaliCommunication.WriteDaliBusMessageWithResponse(daliAddress, daliCommand);

                line = " Input  Report Data : ";
                line += $"{rc.Item1:X2} ";
                line += $"{rc.Item2:X2} ";

                responseStatus = rc.Item1;
                response = rc.Item2; // value

                // Status 0, 1 and any value above 3 count as no answer, even though the data byte
                // is still passed out to the caller.
                switch (responseStatus)
                {
                    case 0:
                        break;
                    case 1:
                        break;
                    case 2:
                        hasAnswer = true;
                        break;
                    case 3:
                        hasAnswer = true;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception)
            {
            }

            return hasAnswer;
        }

        /// <summary>
        /// Copying the handler to a local is not done, so the null check and the call read the
        /// event field separately.
        /// </summary>
        void FirePropertyChanged(string propertyName)
        {
            if (PropertyChanged == null)
                return;

            // The sender is the service itself. Only the property name travels with the event, so
            // subscribers get no level value with it.
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
