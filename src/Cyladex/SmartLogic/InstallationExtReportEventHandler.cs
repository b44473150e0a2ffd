/*
 * Callback signature taking a TTAdres, an int err, byte data and an Installation.
 */
using System;

using be.cyladex.nbtbase.classes;

namespace Cyladex.SmartLogic
{
    public delegate void InstallationExtReportEventHandler(TTAdres adr, int err, byte[] data, Installation inst);
}
