/*
 * Callback signature that receives a BusAdres and a short parameter at the start of an upgrade.
 */
namespace be.cyladex.nbtfile.classes
{
    public delegate void UpgradeStartReportHandler(be.cyladex.nbtfile.doip.BusAdres adres,short param);
}
