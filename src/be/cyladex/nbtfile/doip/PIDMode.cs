/*
 * Three PID modes; Normal is 0, which is the enum default.
 */
namespace be.cyladex.nbtfile.doip
{
	public enum PIDMode {Normal,Slow,Fast};
}
