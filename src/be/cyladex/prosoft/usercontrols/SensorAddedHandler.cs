/*
 * Internal callback passing a TTSensor together with an int index.
 */
using be.cyladex.nbtfile.doip;

namespace be.cyladex.prosoft.usercontrols
{
   internal delegate void SensorAddedHandler(TTSensor sens, int index);
}
