/*
 * Derives a machine-specific code from hardware identifiers read through WMI. BuildRawCode joins
 * the first processor's id with the base board serial and splices marker letters into it, or
 * returns a fixed string when the joined text is under 20 characters. GenerateActivationCode then
 * shifts each character by a weight taken from its own code and maps the result back to letters
 * and digits, refilling the public static arrays on every call, so concurrent calls share them.
 */
using System;
using System.Linq;
using System.Management;

internal static class MachineCodeGenerator
{
	public static int[] Weights = new int[127];

	public static int[] CodeValues = new int[25];

	public static char[] CodeChars = new char[25];
    
	public static string GetVolumeSerialNumber()
	{
        ManagementClass managementClass = new ManagementClass("Win32_NetworkAdapterConfiguration");
        ManagementObject managementObject = new ManagementObject("win32_logicaldisk.deviceid=\"c:\"");
        managementObject.Get();
        return managementObject.GetPropertyValue("VolumeSerialNumber").ToString();
	}

	public static string GetBaseBoardSerial()
	{
		try
		{
            ManagementClass managementClass = new ManagementClass("Win32_BaseBoard");
            string text = "";
			// With several boards the last one's serial wins, and any exception, a null
			// SerialNumber included, yields an empty string.
			foreach (ManagementObject managementObject in managementClass.GetInstances())
			{
				text = managementObject["SerialNumber"].ToString().Trim();
			}
			return text;
		}
		catch
		{
		}
		return "";
	}

	public static string GetProcessorId()
	{
		string result = null;
        ManagementClass managementClass = new ManagementClass("win32_Processor");
        ManagementObjectCollection instances = managementClass.GetInstances();
		using (ManagementObjectCollection.ManagementObjectEnumerator enumerator = instances.GetEnumerator())
		{
			if (enumerator.MoveNext())
			{
				ManagementObject managementObject = (ManagementObject)((object)enumerator.Current);
				result = managementObject.Properties["Processorid"].Value.ToString();
			}
		}
		return result;
	}

	public static string BuildRawCode()
	{
		string text = MachineCodeGenerator.GetProcessorId() + MachineCodeGenerator.GetBaseBoardSerial();
		string text2 = text;
		if (text.Length < 20)
		{
			return "BFEBFPBFF00I0906EN91701G170193995902316";
		}
		// Inserts P, I, N and G after characters 0-4, 5-9, 10-14 and 15-19, then appends from
		// index 16, so characters 16-19 appear twice: ABCDEFGHIJKLMNOPQRSTUV becomes
		// ABCDEPFGHIJIKLMNONPQRSTGQRSTUV.
		string text3 = text2.Substring(0, 5) + "P";
		text3 = text3 + text2.Substring(5, 5) + "I";
		text3 = text3 + text2.Substring(10, 5) + "N";
		return string.Concat(new string[]
		{
			text3,
			text2.Substring(15, 5),
			"G",
			text2.Substring(16)
		});
	}

	public static void InitializeWeights()
	{
		// Weights[0] stays 0, and index i holds i mod 9, so 'A' (65) gets 2.
		for (int i = 1; i < MachineCodeGenerator.Weights.Length; i++)
		{
			MachineCodeGenerator.Weights[i] = i % 9;
		}
	}

	public static string GenerateActivationCode()
	{
		MachineCodeGenerator.InitializeWeights();
		string text = MachineCodeGenerator.BuildRawCode();
		MachineCodeGenerator.CodeChars = new char[text.Length];
		MachineCodeGenerator.CodeValues = new int[text.Length];
		// Copies shifted by one: CodeChars[i] is text[i-1], so slot 0 stays the null character and
		// the last character of text is never copied.
		for (int i = 1; i < MachineCodeGenerator.CodeChars.Length; i++)
		{
			MachineCodeGenerator.CodeChars[i] = Convert.ToChar(text.Substring(i - 1, 1));
		}
		for (int j = 1; j < MachineCodeGenerator.CodeValues.Length; j++)
		{
			// Weights is indexed by the character code, so a character above 126 throws
			// IndexOutOfRangeException.
			MachineCodeGenerator.CodeValues[j] = MachineCodeGenerator.Weights[Convert.ToInt32(MachineCodeGenerator.CodeChars[j])] + Convert.ToInt32(MachineCodeGenerator.CodeChars[j]);
		}
		string text2 = "";
		for (int k = 1; k < MachineCodeGenerator.CodeValues.Length; k++)
		{
			// Digits and letters pass through, values above 122 drop 10 and the rest drop 9: 'A'
			// 65+2=67 gives C, '9' 57+3=60 gives 51 '3', and 'z' 122+5=127 gives 117 'u'.
			if (MachineCodeGenerator.CodeValues[k] >= 48 && MachineCodeGenerator.CodeValues[k] <= 57)
			{
				text2 += Convert.ToChar(MachineCodeGenerator.CodeValues[k]).ToString();
			}
			else if (MachineCodeGenerator.CodeValues[k] >= 65 && MachineCodeGenerator.CodeValues[k] <= 90)
			{
				string text3 = text2;
				text2 = text3 + Convert.ToChar(MachineCodeGenerator.CodeValues[k]).ToString();
			}
			else if (MachineCodeGenerator.CodeValues[k] >= 97 && MachineCodeGenerator.CodeValues[k] <= 122)
			{
				string text3 = text2;
				text2 = text3 + Convert.ToChar(MachineCodeGenerator.CodeValues[k]).ToString();
			}
			else if (MachineCodeGenerator.CodeValues[k] > 122)
			{
				text2 += Convert.ToChar(MachineCodeGenerator.CodeValues[k] - 10).ToString();
			}
			else
			{
				string text3 = text2;
				text2 = text3 + Convert.ToChar(MachineCodeGenerator.CodeValues[k] - 9).ToString();
			}
		}
		return text2;
	}
}
