/*
 * Copies audio sources onto a serial amplifier device from another device of the same brand found
 * in the IR tables of AV soft input interfaces. The first method picks one donor device,
 * preferring one of the same type. The second keeps only the donor's sources whose amplifier input
 * also exists on the target amplifier type. It copies each kept source with CopyAudioSource and
 * passes the same temp table to every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using be.cyladex.irtable.irtable;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.doip.interfaces.audio;


namespace be.cyladex.nbtfile.doip
{
    public partial class DoipTableManager : be.cyladex.nbtfile.interfaces.IDoipTableManager, INotifyPropertyChanged, IDisposable

    {
		private void CopyToAudioSourcesOfAudioIpDevice(TTSerialDevice serialDevice, be.cyladex.nbtfile.doip.interfaces.audio.AVSoftInterface inputInterface, be.cyladex.irtable.irtable.serialtype.SerialTypeAmplifier serialType, SerialBrand brand, IDictionary<int, int> serialDeviceSourceTempTable)
		{
			// Without a target amplifier type there are no inputs to match donor sources against.
			if (serialType == null)
				return;

			// The query skips the target device itself and devices without sources. The descending
			// sort on a boolean puts same-type devices first, because true orders before false.
			var filteredInterfaces = from input in DoipTable.InputInterfaces.Values.OfType<InputInterface>()
									 let avInput = input as be.cyladex.nbtfile.doip.interfaces.audio.AVSoftInterface
									 where avInput != null
									 where avInput.mIRtable != null
									 from output in input.mIRtable.mOutputs
									 from device in output.mDevices
									 where serialDevice.mBrand == device.mBrand
									 let serialAmplifier = brand.mTypes[device.mType] as be.cyladex.irtable.irtable.serialtype.SerialTypeAmplifier
									 where serialAmplifier != null
									 where serialDevice != device
									 where device.mSources.Count > 0
									 orderby serialDevice.mType == device.mType descending
									 select new { input, device, serialAmplifier };

			// Only the best-ranked candidate is used; any further matches are ignored.
			var firstMatching = filteredInterfaces.FirstOrDefault();

			if (firstMatching == null)
				return;

			CopyToAudioSourcesOfIpDevice(serialDevice, inputInterface, serialType, firstMatching.device, firstMatching.input, firstMatching.serialAmplifier, brand, serialDeviceSourceTempTable);

		}

		private void CopyToAudioSourcesOfIpDevice(be.cyladex.irtable.irtable.TTSerialDevice targetSerialDevice, be.cyladex.nbtfile.doip.interfaces.audio.AVSoftInterface targetInputInterface, be.cyladex.irtable.irtable.serialtype.SerialTypeAmplifier targetSerialTypeAmplifier, TTSerialDevice sourceSerialDevice, InputInterface sourceInputInterface, SerialTypeAmplifier sourceSerialTypeAmplifier, SerialBrand brand, IDictionary<int, int> serialDeviceSourceTempTable)
		{
			// Source numbers missing from DoipTable.Audsources are dropped, and the rest are
			// resolved to their TTAudioSource objects.
			var brandSources = sourceSerialDevice
				.mSources
				.Where(sourceValue => DoipTable.Audsources.Keys.Contains(sourceValue))
				.Select(sourceValue => DoipTable.Audsources[sourceValue]).ToList();

			// A source is kept when its mNrOnDev is an input of the donor amplifier and some
			// target input is equal to that input according to IsEqualToInput.
			brandSources = brandSources.Where(sourceValue => sourceSerialTypeAmplifier.GetInputs().ContainsKey(sourceValue.mNrOnDev)).Select(sourceValue => new { sourceValue, deviceInput = sourceSerialTypeAmplifier.GetInputs()[sourceValue.mNrOnDev] }).Where(a => targetSerialTypeAmplifier.GetInputs().Any(b => b.Value.IsEqualToInput(a.deviceInput))).Select(a => a.sourceValue).ToList();


			foreach (TTAudioSource source in brandSources)
				CopyAudioSource(source, targetInputInterface, targetSerialDevice, sourceInputInterface, serialDeviceSourceTempTable);
		}
	}
}
