using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;

using be.cyladex.nbtfile.doip;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.doip.Extensions;
using be.cyladex.nbtfile.interfaces;

namespace be.cyladex.nbtfile.usercontrols
{
    public partial class FncSelector : UserControl
    {
        private List<SortItem> AddLoads(List<SortItem> sortlist, int centrale, Views view)
        {
            byte Fnc;
            try
            {
                Fnc = mFncset.GetFunctionSelectorFunction();
                switch (Fnc)
                {
                    case (byte)FunctionFunction.FncRelay:
                        foreach (OutputInterface ointerface in tabel.ointerfaces.Values)
                        {
                            if (ointerface.IsSpecialRelayInterface())
                                continue;

                            if (ointerface.Address.CentralUnit == centrale)
                            {
                                foreach (var o in ointerface.mRelays)
                                {
                                    if (ointerface.GetKind() == (byte)AddressType.Switch && o.Value.Option)
                                        continue;

                                    if (o.Value.Name.Trim() != "")
                                        sortlist.Add(new SortItem((int)Fnc, ointerface.mRelStart + o.Key, o.Value.Room, o.Value.Icon, centrale));
                                }
                            }
                        }
                        break;

                    case (byte)FunctionFunction.FncDimmer:
                        IEnumerable<Tuple<int, KeyValuePair<int, TTDimmer>>> enumerableDimmers;
                        if (mParentFnc == (byte)Function.FncMultiscenario || mParentFnc == (byte)Function.ExtendedMultiScenario)
                        {
                            enumerableDimmers = from ttInterface in tabel.ointerfaces
                                                where ttInterface.Value.GetKind() != ((byte)AddressType.Light)
                                                where ttInterface.Value.Address.CentralUnit == centrale
                                                from dimmer in ttInterface.Value.mDimmers
                                                where !String.IsNullOrEmpty(dimmer.Value.Name.Trim())
                                                where !DoipTableManager.IsDimmerUsedInControlFunction(dimmer.Value, mParentFncKey.ToTTAdres())
                                                select new Tuple<int, KeyValuePair<int, TTDimmer>>(ttInterface.Value.mDimStart, dimmer);
                            var dimmersInOintefaces = from ttInterface in tabel.ointerfaces
                                                      where ttInterface.Value.GetKind() == ((byte)AddressType.Light)
                                                      where ttInterface.Value.Address.CentralUnit == centrale
                                                      from dimmer in ttInterface.Value.mDimmers
                                                      where !String.IsNullOrEmpty(dimmer.Value.Name.Trim())
                                                      where !DoipTableManager.IsDimmerUsedInControlFunction(dimmer.Value, mParentFncKey.ToTTAdres())
                                                      select new Tuple<int, KeyValuePair<int, TTDimmer>>(ttInterface.Value.mDimStart, dimmer);

                            enumerableDimmers = enumerableDimmers.Union(dimmersInOintefaces);
                        }
                        else
                        {
                            enumerableDimmers = from ttInterface in tabel.ointerfaces
                                                where ttInterface.Value.Address.CentralUnit == centrale
                                                from dimmer in ttInterface.Value.mDimmers
                                                where !String.IsNullOrEmpty(dimmer.Value.Name.Trim())
                                                select new Tuple<int, KeyValuePair<int, TTDimmer>>(ttInterface.Value.mDimStart, dimmer);
                        }

                        foreach (var dimmer in enumerableDimmers)
                            sortlist.Add(new SortItem((int)Fnc, dimmer.Item1 + dimmer.Item2.Key, dimmer.Item2.Value.Room, dimmer.Item2.Value.Icon, centrale));
                        break;

                    case (byte)FunctionFunction.FncBlinder:
                    case (byte)FunctionFunction.FncStairlight:
                    case (byte)FunctionFunction.FncPwmLight:
                        foreach (var motorgroup in tabel.motorGroups)
                        {
                            if (sortlist.Any(x => x.GetLd() == motorgroup.Value.Load && x.GetFnc() == motorgroup.Value.Fnc && x.mCen == motorgroup.Value.Centrale))
                                continue;

                            sortlist.Add(new SortItem(motorgroup.Value.Fnc, motorgroup.Value.Load, motorgroup.Value.Centrale));
                        }

                        var motors = new List<int>();
                        foreach (OutputInterface ointerface in tabel.ointerfaces.Values)
                        {
                            if (ointerface.mMotCount > 0)
                                if (ointerface.Address.CentralUnit == centrale)
                                    for (int i = 0; i < ointerface.mMotCount; i++)
                                        if (ointerface.mMotors[i] != null)
                                            if (ointerface.mMotors[i].Name.Trim() != "")
                                                motors.Add(ointerface.mMotStart + i);
                        }

                        motors.Sort();

                        foreach (var m in motors)
                        {
                            sortlist.Add(new SortItem((int)Fnc, m, centrale));
                        }

                        var motorfncs = new List<SortItem>();
                        foreach (var motorfnc in tabel.motorfncs)
                        {
                            if ((((motorfnc.Key) & 0x00FF0000) >> 16) == centrale || centrale == 0)
                            {
                                motorfncs.Add(new SortItem((int)Fnc, motorfnc.Key, centrale));
                            }
                        }

                        foreach (var motorfnc in motorfncs)
                            sortlist.Add(motorfnc);

                        break;
                }

            }
            catch (Exception)
            {
            }
            return sortlist;
        }
    }
}
