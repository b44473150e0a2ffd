/*
 * Answers usage and permission questions over the shared DoipTable and the static SerialLibrary
 * brand and type catalogue, reading both without changing them. The preset-copy check first finds
 * the device that owns the target audio source. It then requires that device to share the source
 * device's brand and amplifier input type. The dimmer and relay checks search the function sets of
 * dimmer or motor functions for one addressing the same Fnc, Load and Centrale. Their overloads
 * leave out one function, so an item is not counted as used by the function being checked.
 */
using be.cyladex.irtable;
using be.cyladex.irtable.Extensions;
using be.cyladex.irtable.irtable;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.doip.interfaces.audio;
using be.cyladex.nbtfile.doip.motors;
using be.cyladex.nbtfile.interfaces;
using System;
using System.ComponentModel;
using System.IO.Compression;
using System.Linq;
using System.Reactive.Disposables;
using System.Runtime.Serialization.Formatters.Binary;
using System.Timers;

namespace be.cyladex.nbtfile.doip
{
	public partial class DoipTableManager : IDoipTableManager, INotifyPropertyChanged, IDisposable
	{
		#region AudioPresets
		/// <summary>
		/// Returns true only when some AV interface output lists the target source and that
		/// output's first device matches sourceDevice's brand. Both devices must also be amplifiers
		/// whose inputs at the two source numbers have the same input type.
		/// </summary>
		private bool IsAllowedToCopyPresetsToOtherAudioSource(TTAudioSource sourceAudioSource, AVSoftInterface sourceInterface, TTSerialDevice sourceDevice, TTAudioSource targetAudioSource)
		{
			// The target is matched by its hash code against mSources. Only mDevices[0] of each
			// output is examined, and the first match across all AV input interfaces wins.
			var device_audiosource = this.DoipTable.InputInterfaces.Values.OfType<InputInterface>()
				.Select(input => new { input = input, avInput = input as AVSoftInterface })
				.Where(a => a.avInput != null)
				.Where(a => a.avInput.mIRtable != null)
				.Where(a => a.avInput.mIRtable.mOutputs != null)
				.SelectMany(a => a.avInput.mIRtable.mOutputs, (a, output) => new { ia = a, output = output })
				.Where(a => a.output.mDevices.Any())
				.Select(a => new { ig = a, device = a.output.mDevices[0] })
				.Where(a => a.device.mSources.Any(x => x == targetAudioSource.GetHashCode()))
				.Select(a => new { avInput = a.ig.ia.avInput, TargetDevice = a.device })
				.FirstOrDefault();
			// No device carries the target source, so there is nothing to compare against.
			if (device_audiosource == null)
				return false;
			if (sourceDevice.mBrand != device_audiosource.TargetDevice.mBrand)
				return false;
			if (!this.IsAudioSourceOfSameBrand(sourceAudioSource, sourceDevice, targetAudioSource, device_audiosource.TargetDevice))
				return false;
			if (!this.IsAudioSourceOfSamePresetType(sourceAudioSource, sourceDevice, targetAudioSource, device_audiosource.TargetDevice))
				return false;
			return true;
		}
		/// <summary>
		/// serialTypeAV receives the serial type of the first output device whose driver permits
		/// copying the UUID of others, or null when none does.
		/// </summary>
		private bool IsAllowedToCopyUuiToOtherInterfaces(AVSoftInterface avsoftInterface, out SerialTypeAV serialTypeAV)
		{
			// Each output is judged by its first device only. The brand's mTypes entry is cast to
			// SerialTypeAV, so an entry of another class throws InvalidCastException instead of
			// being skipped.
			serialTypeAV = avsoftInterface.mIRtable.mOutputs
				.Where(output => output != null)
				.Where(output => output.mDevices.Any())
				.Select(output => new { output = output, device = output.mDevices[0] })
				.Select(a => new { jk = a, serialBrand = SerialLibrary.mSerialBrands[a.device.mBrand] })
				.Select(a => new { jk = a, serialType = (SerialTypeAV)a.serialBrand.mTypes[a.jk.device.mType] })
				.Where(a => a.serialType.mDriver.AllowedCopyUUIDOfOthers())
				.Select(a => a.serialType)
				.FirstOrDefault();
			if (serialTypeAV == default)
				return false;
			return true;
		}
		private bool IsAudioSourceOfSameBrand(TTAudioSource sourceAudioSource, TTSerialDevice sourceDevice, TTAudioSource targetAudioSource, TTSerialDevice targetSerialDevice)
		{
			if (sourceDevice.mBrand != targetSerialDevice.mBrand)
				return false;
			return true;
		}
		/// <summary>
		/// Both devices must resolve to SerialTypeAmplifier, and each input type is looked up by
		/// the source's mNrOnDev. Example: source input 2 and target input 5 that map to the same
		/// string pass; a missing key on either side returns false.
		/// </summary>
		private bool IsAudioSourceOfSamePresetType(TTAudioSource sourceAudioSource, TTSerialDevice sourceDevice, TTAudioSource targetAudioSource, TTSerialDevice targetDevice)
		{
			var serialBrand = SerialLibrary.mSerialBrands[sourceDevice.mBrand];
			var serialType = (SerialTypeAV)serialBrand.mTypes[sourceDevice.mType];
			if (!(serialType is SerialTypeAmplifier serialTypeAmplifier))
				return false;
			var serialBrand2 = SerialLibrary.mSerialBrands[targetDevice.mBrand];
			var serialType2 = (SerialTypeAV)serialBrand2.mTypes[targetDevice.mType];
			if (!(serialType2 is SerialTypeAmplifier serialTypeAmplifier2))
				return false;
			string inputType = null, inputType2 = null;
			if (!serialTypeAmplifier.GetInputs().TryGetValue(sourceAudioSource.mNrOnDev, out inputType))
				return false;
			if (!serialTypeAmplifier2.GetInputs().TryGetValue(targetAudioSource.mNrOnDev, out inputType2))
				return false;
			if (inputType != inputType2)
				return false;
			return true;
		}
		#endregion AudioPresets
		#region Dimmer
		public bool IsDimmerUsedInControlFunction(TTDimmer dimmer)
		{
			// Collects function sets from both tc and RGB dimmers and looks for one addressing the
			// dimmer's Load, Fnc and Centrale. Union's de-duplication does not change the Any
			// result.
			return this.DoipTable.tcDimmers.SelectMany(x => x.Value.GetAllFunctionSets()).Union(this.DoipTable.rgbDimmers.SelectMany(x => x.Value.GetAllFunctionSets())).Any(x => x.Load == dimmer.Load && x.mFnc == dimmer.Fnc && x.Centrale == dimmer.Centrale);
		}
		public bool IsDimmerUsedInControlFunction(TTDimmer dimmer, TTAdres adres)
		{

			// A dimmer function whose own Fnc, Centrale and Load equal the address is dropped
			// before searching, with Load compared to adres.mNr. That function is therefore not
			// counted as a use of the dimmer.
			return this.DoipTable.tcDimmers.Where(x => !(x.Value.Fnc == adres.mFnc && x.Value.Centrale == adres.Centrale && x.Value.Load == adres.mNr)).SelectMany(x => x.Value.GetAllFunctionSets()).Union(this.DoipTable.rgbDimmers.Where(x => !(x.Value.Fnc == adres.mFnc && x.Value.Centrale == adres.Centrale && x.Value.Load == adres.mNr))
				.SelectMany(x => x.Value.GetAllFunctionSets())).Any(x => x.Load == dimmer.Load && x.mFnc == dimmer.Fnc && x.Centrale == dimmer.Centrale);
		}
		#endregion Dimmer
		#region Relay
		public bool IsRelayUsedInControlFunction(TTRelay relay)
		{
			// The relay is in use when any motor function has a set with the same Fnc, Load and
			// Centrale.
			var uses = this.DoipTable.motorfncs.SelectMany(motor => motor.Value.GetAllFunctionSets(), (motor, function) => new { motor = motor, function = function })
				.Where(a => a.function.mFnc == relay.Fnc).Where(a => a.function.Load == relay.Load).Where(a => a.function.Centrale == relay.Centrale).Select(a => a.function);
			return uses.Any();
		}
		public bool IsRelayUsedInControlFunction(TTRelay relay, int hashKeyParentFunction)
		{
			// Skips the motor function whose hash code equals hashKeyParentFunction, so only other
			// motor functions can count as users of the relay.
			var uses = this.DoipTable.motorfncs.Where(motor => motor.Value.GetHashCode() != hashKeyParentFunction).SelectMany(motor => motor.Value.GetAllFunctionSets(), (motor, function) => new { motor = motor, function = function })
				.Where(a => a.function.mFnc == relay.Fnc).Where(a => a.function.Load == relay.Load).Where(a => a.function.Centrale == relay.Centrale).Select(a => a.function);
			return uses.Any();
		}
		#endregion Relay
	}
}
