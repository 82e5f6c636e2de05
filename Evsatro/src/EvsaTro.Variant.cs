using System;
using System.Runtime.InteropServices;

public partial class EvsaTro
{
	/// <summary>
	/// Writes a value into the native VARIANT at pVariant. A DateTime goes back as the engine's time
	/// value, seconds counted with two days of offset, the reverse of VeeTimeToDotNetTime.
	/// </summary>
	private void HandleReturnValue(object value, IntPtr pVariant)
	{
		if (value is DateTime)
		{
			value = (double)(((DateTime)value).Ticks / 10000000) + EvsaTro.m_secondsPerDay * 2;
		}

		Marshal.GetNativeVariantForObject(value, pVariant);
	}
}
