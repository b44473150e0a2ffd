/*
 * Callback signature that receives the BusAdres of a finished upgrade.
 */
namespace be.cyladex.nbtfile.classes
{
    public delegate void UpgradeFinishedHandler(be.cyladex.nbtfile.doip.BusAdres adres);
}
