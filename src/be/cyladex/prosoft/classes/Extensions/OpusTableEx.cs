/*
 * Builds the item-selection view models for rooms and their functions from an OpusTable. Rooms
 * follow the order of the DoipTable's rooms, and each is paired with the first opus room whose
 * Index equals the room key. Rooms with no match are dropped. Each kept room's functions are
 * mapped in their existing order, with a label built from the function type's short name, an
 * optional central unit letter and the load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.prosoft.Extensions;
using Function = OpusTable.Function;
using OpusTable;

namespace be.cyladex.prosoft.Classes.Extensions
{
    public static class OpusTableEx
    {
        public static IList<ItemSelectionRoomItemViewModel> ToRoomsSelectionItem(this OpusTable.OpusTable opusTable, IDoipTableManager doipTableManager, ShortNames shortNames)
        {
            // The query is deferred until ToList, so the linear search for the opus room, run once
            // per DoipTable room, happens at that point.
            var itemSelectionItemViewModels =doipTableManager.DoipTable.rooms.Select((room) => new
            {
                room = room,
                opusRoom = opusTable.Rooms.FirstOrDefault((x) => x.Index == room.Key)
            }).Where((a => a.opusRoom != null)).Select((a => new ItemSelectionRoomItemViewModel()
            {
                IsVisible = a.opusRoom.IsVisble,
                RoomName = a.room.Value.Name,
                Model = a.opusRoom,
                OrderIndex = a.opusRoom.SortOrder,
                FuntionsForRooms = GetItemSelectionFunctionItemViewModel(a.opusRoom.Funtions, doipTableManager, shortNames)
            }));
            return itemSelectionItemViewModels.ToList();
        }


        private static List<ItemSelectionFunctionItemViewModel> GetItemSelectionFunctionItemViewModel(
            List<Function> opusFunctions, IDoipTableManager doipTableManager, ShortNames shortNames)
        {
            //retrieve screen devices
            var screenDevices = doipTableManager.GetScreenDevicesForUi();

            var itemSelectionFunctionItemViewModels = opusFunctions.Select((functionOfRoom => new ItemSelectionFunctionItemViewModel()
            {
                IsVisible = functionOfRoom.IsVisible,
                FunctionName = functionOfRoom.Name,
                FunctionDescription = getFunctionDescription(doipTableManager, shortNames,functionOfRoom.Central, functionOfRoom.FunctionType, functionOfRoom.Load),
                CategoryType = functionOfRoom.Category.GetResourceString<Icons>(),
                IsPasscodeProtected = functionOfRoom.IsPasscodeProtected,
                IsReadOnly = functionOfRoom.IsReadonly,
                Model = functionOfRoom,
                OrderIndex = functionOfRoom.SortOrder
            }));
            return itemSelectionFunctionItemViewModels.ToList();
        }


        private static string getFunctionDescription(IDoipTableManager doipTableManager, ShortNames shortNames, byte centralUnit, byte functionType,
            short load)
        {
            // The letter is added only when the project has more than one central and the
            // function's central is nonzero. It is the central plus 64 as a character, so central
            // 2 with load 5 gives "<short name> B 05", and otherwise "<short name> 05". Loads are
            // padded to at least two digits.
            if (doipTableManager.DoipTable.Centrales.Count > 1 && centralUnit > 0)
                return shortNames.FncShort[functionType] + " " + Convert.ToChar(centralUnit + 64) + " " + load.ToString("00");
            else
                return shortNames.FncShort[functionType] + " " + load.ToString("00");
        }
    }
}
