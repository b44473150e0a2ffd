/*
 * Builds voice view models from a VoiceTable, pairing rooms the way the item-selection code does.
 * DoipTable rooms are taken in order, each matched to the first voice room with the same Index,
 * and unmatched rooms are dropped. Each room's functions become view models that carry the room
 * name, sorted by category and wrapped in a BindingList so bound controls see list changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using be.cyladex.nbtbase;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.prosoft.Extensions;
using VoiceTable;
using System.ComponentModel;

namespace be.cyladex.prosoft.Classes.Extensions
{
    public static class VoiceTableEx
    {
        public static IList<ItemVoiceRoomItemViewModel> toRoomSelectionItem(this VoiceTable.VoiceTable opusTable, IDoipTableManager doipTableManager, ShortNames shortNames)
        {
            var voiceItemSelectionItemViewModels = doipTableManager.DoipTable.rooms.Select((room) =>
                new
                {
                    room = room,
                    opusRoom = opusTable.Rooms.FirstOrDefault((x) => x.Index == room.Key)
                })
                .Where((a => a.opusRoom != null))
                .Select((a => new ItemVoiceRoomItemViewModel()
                {
                    RoomName = a.room.Value.Name,
                    Model = a.opusRoom,
                    OrderIndex = a.opusRoom.SortOrder,
                    FuntionsForRooms = GetItemSelectionFunctionItemViewModel(a.opusRoom.Funtions, doipTableManager, a.room.Value.Name, shortNames)
                }));
            return voiceItemSelectionItemViewModels.ToList();
        }

        private static string getFunctionType(IDoipTableManager doipTableManager, ShortNames shortNames, byte centralUnit, byte functionType,
            short load)
        {
            // This builds the same label as the item-selection description, with the letter only
            // when there are several centrals and the central is nonzero. Central 3 with load 12
            // gives "<short name> C 12".
            if (doipTableManager.DoipTable.Centrales.Count > 1 && centralUnit > 0)
                return shortNames.FncShort[functionType] + " " + Convert.ToChar(centralUnit + 64) + " " + load.ToString("00");
            else
                return shortNames.FncShort[functionType] + " " + load.ToString("00");
        }


        private static BindingList<ItemVoiceSelectionFunctionItemViewModel> GetItemSelectionFunctionItemViewModel(
            List<VoiceTable.Function> opusFunctions, IDoipTableManager doipTableManager,string roomName, ShortNames shortNames)
        {

            //retrieve screen devices
            var screenDevices = doipTableManager.GetScreenDevicesForUi();

            // A function is enabled only when it already has a voice-friendly Name, while
            // DefaultName takes SuggestionName. The sort reads Category back from Model, which
            // holds the source function. OrderBy is stable, so functions that share a category
            // keep their table order.
            var voiceItemSelectionFunctionItemViewModels = opusFunctions
            .Select((functionOfRoom => new ItemVoiceSelectionFunctionItemViewModel()
            {
                DefaultName = functionOfRoom.SuggestionName,
                VoiceFriendlyName = functionOfRoom.Name,
                CategoryType = functionOfRoom.Category.GetResourceString<Icons>(),
                FunctionType = getFunctionType(doipTableManager, shortNames, functionOfRoom.Central, functionOfRoom.FunctionType, functionOfRoom.Load),
                Model = functionOfRoom,
                IsEnabled = !string.IsNullOrEmpty(functionOfRoom.Name),
                OrderIndex = functionOfRoom.SortOrder,
                RoomName = roomName
            }))
            .OrderBy(x => ((Function)x.Model).Category)
            .ToList();

            return new BindingList<ItemVoiceSelectionFunctionItemViewModel>(voiceItemSelectionFunctionItemViewModels);
        }
    }
}
