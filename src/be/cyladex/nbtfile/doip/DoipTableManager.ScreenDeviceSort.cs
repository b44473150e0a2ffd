/*
 * Orders screen devices for the user interface by icon code: icon 2 first, then 7, 1, 6, 11, 3, 9
 * and 12, with any other icon last.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using be.cyladex.nbtfile.interfaces;

namespace be.cyladex.nbtfile.doip
{
    public partial class DoipTableManager : IDoipTableManager, INotifyPropertyChanged, IDisposable
    {
        public IList<TTScreenDevice> GetSortScreenDevicesForUi(IList<TTScreenDevice> list) {
            // Each key is a bool, and a descending sort puts true before false. LINQ ordering is
            // stable, so devices with the same or an unlisted icon keep their input order. A new
            // list is returned and the input is left as it was.
            return list.OrderByDescending(x => x.Icon == 2)
                .ThenByDescending(x => x.Icon == 7)
                .ThenByDescending(x => x.Icon == 1)
                .ThenByDescending(x => x.Icon == 6)
                .ThenByDescending(x => x.Icon == 11)
                .ThenByDescending(x => x.Icon == 3)
                .ThenByDescending(x => x.Icon == 9)
                .ThenByDescending(x => x.Icon == 12)
                .ToList();
        }
    }
}
