/*
 * Builds and checks activation numbers from an 8-hex-digit PC code and a serial of 20 digits with
 * four separators. Serial digits are XOR-folded into 4-bit checksums whose bits, with the PC
 * code's bits, are spread over 20 output digits, followed by eight XOR checksums of those digits.
 * The shared Bits table is filled only by LoadBits, which GenerateActivationNumber calls;
 * CheckActivationNumber reads it through SetBitTo0 without filling it.
 */
using System;
using System.Runtime.InteropServices;

[ComVisible(false)]
class Codes
{
	/// <summary>
	/// Fills Bits with powers of two, Bits[i] = 2^i for i from 0 to 31, e.g. Bits[3] = 8; refilling
	/// on each call gives the same table.
	/// </summary>
	static void LoadBits()
	{
		Bits[0] = 1;
		for (int i = 1; i <= 31; i++)
		{
			Bits[i] = Bits[i-1] * 2;
		}
	}

	public static string GenerateActivationNumber(string PCCode, string SerialNumber)
	{
		if (PCCode.Length != 8 || SerialNumber.Length != 24)
		{
			return "E_LENGHT";
		}

		string ret = "";
		
		uint[] Xi = new uint[21];
		uint[] Yi = new uint[29];
		uint[] PCCodeInt = new uint[9];
		uint[] CheckPCB = new uint[4];
		
		uint RowsSum, ColsSum, DCCodeSum;
		uint m1Sum, m2Sum, m3Sum, m4Sum, m5Sum, m6Sum, m7Sum, m8Sum;
		
		int k;
		
		// Convert the PC code and the Serial Number to unsigned int

		try
		{
			// Each PC code character becomes one hex nibble in PCCodeInt[1..8], e.g. 'A' becomes
			// 10; a non-hex character throws and gives E_CODESIMBOLS.
			for(k=1;k<9;k++) PCCodeInt[k] = uint.Parse(PCCode[k-1].ToString(), System.Globalization.NumberStyles.HexNumber);

			// Positions 5, 10, 15 and 20 of the serial are skipped as separators whatever they
			// hold; the other 20 characters must be decimal digits and fill Xi[1..20].
			int l = 1;
			for(k=1;k<=24;k++)
				switch(k)
				{
					case  5:
					case 10:
					case 15:
					case 20:
						break;
					default:
						Xi[l] = uint.Parse(SerialNumber[k-1].ToString());
						l++;
						break;
				}
		}
		catch
		{
			return "E_CODESIMBOLS";
		}

		LoadBits();

		// Calculate rows, cols, and PC code sums
		RowsSum = 0;
		ColsSum = 0;
		for(k=1;k<=10;k++) RowsSum ^= Xi[k];
		for(k=11;k<=20;k++) ColsSum ^= Xi[k];
		
		// CheckPCB[0] folds Xi at odd indexes 1 to 15, CheckPCB[1] Xi[5,10,15,20], CheckPCB[2]
		// Xi[1,7,13], CheckPCB[3] Xi[2,8,14] and DCCodeSum Xi[3,9,15].
		CheckPCB[0] = 0; for(k=1;k<=8;k++) CheckPCB[0] ^= Xi[2*k - 1];
		CheckPCB[1] = 0; for(k=1;k<=4;k++) CheckPCB[1] ^= Xi[5*k];
		CheckPCB[2] = 0; for(k=1;k<=3;k++) CheckPCB[2] ^= Xi[(k-1)*6+1];
		CheckPCB[3] = 0; for(k=1;k<=3;k++) CheckPCB[3] ^= Xi[(k-1)*6+2];
		DCCodeSum = 0; for(k=1;k<=3;k++) DCCodeSum ^= Xi[(k-1)*6+3];

		for(k=0;k<28;k++) Yi[k+1] = 0;

		// Bit 3 of Yi[1..16] copies bit 0 of Xi[1..16], and bit 3 of Yi[17..28] copies bit 1 of
		// Xi[1..12]; Yi[21..28] are overwritten by checksums later.
		for(k=1;k<=16;k++)
			if (GetBit(Xi[k], 0) == 1)
				Yi[k] = SetBit(Yi[k], 3);	// Set Y remaining bits to Xi's
		
		for(k=1;k<=12;k++)
			if (GetBit(Xi[k], 1) == 1)
				Yi[16 + k] = SetBit(Yi[16 + k], 3);
		
		// Set the DC Code checksum
		
		for(k=1;k<=4;k++)
			if (GetBit(RowsSum, (uint)(k - 1)) == 0)
				Yi[0 + k] = SetBitTo0(Yi[0 + k], 2);
			else
				Yi[0 + k] = SetBit(Yi[0 + k], 2);
		
		// Like the RowsSum loop above, bit 2 of each group of four Yi digits takes one checksum's
		// bits, lowest first: Yi[5..8] ColsSum, Yi[9..12] CheckPCB[0], Yi[13..16] CheckPCB[1],
		// Yi[17..20] CheckPCB[2], with CheckPCB[3] and DCCodeSum in bits 1 and 0 of Yi[17..20].
		for(k=1;k<=4;k++)
			if (GetBit(ColsSum, (uint)(k-1)) == 0)
				Yi[4 + k] = SetBitTo0(Yi[4 + k], 2);
			else
				Yi[4 + k] = SetBit(Yi[4 + k], 2);
		
		for(k=1;k<=4;k++)
			if (GetBit(CheckPCB[0], (uint)(k-1)) == 0)
				Yi[8 + k] = SetBitTo0(Yi[8 + k], 2);
			else
				Yi[8 + k] = SetBit(Yi[8 + k], 2);

		for(k=1;k<=4;k++)
			if (GetBit(CheckPCB[1], (uint)(k-1)) == 0)
				Yi[12 + k] = SetBitTo0(Yi[12 + k], 2);
			else
				Yi[12 + k] = SetBit(Yi[12 + k], 2);
		
		for(k=1;k<=4;k++)
			if (GetBit(CheckPCB[2], (uint)(k-1)) == 0)
				Yi[16 + k] = SetBitTo0(Yi[16 + k], 2);
			else
				Yi[16 + k] = SetBit(Yi[16 + k], 2);
		
		for(k=1;k<=4;k++)
			if (GetBit(CheckPCB[3], (uint)(k-1)) == 0)
				Yi[16 + k] = SetBitTo0(Yi[16 + k], 1);
			else
				Yi[16 + k] = SetBit(Yi[16 + k], 1);

		for(k=1;k<=4;k++)
			if (GetBit(DCCodeSum, (uint)(k-1)) == 0)
				Yi[16 + k] = SetBitTo0(Yi[16 + k], 0);
			else
				Yi[16 + k] = SetBit(Yi[16 + k], 0);
		
		// Set the PC code
		
		for(k=1;k<=4;k++)
			if (GetBit(PCCodeInt[1], (uint)(k-1)) == 0)
				Yi[0 + k] = SetBitTo0(Yi[0 + k], 1);
			else
				Yi[0 + k] = SetBit(Yi[0 + k], 1);
		
		for(k=1;k<=4;k++)
			if (GetBit(PCCodeInt[2], (uint)(k-1)) == 0)
				Yi[4 + k] = SetBitTo0(Yi[4 + k], 1);
			else
				Yi[4 + k] = SetBit(Yi[4 + k], 1);
		
		for(k=1;k<=4;k++)
			if (GetBit(PCCodeInt[3], (uint)(k-1)) == 0)
				Yi[8 + k] = SetBitTo0(Yi[8 + k], 1);
			else
				Yi[8 + k] = SetBit(Yi[8 + k], 1);

		for(k=1;k<=4;k++)
			if (GetBit(PCCodeInt[4], (uint)(k-1)) == 0)
				Yi[12 + k] = SetBitTo0(Yi[12 + k], 1);
			else
				Yi[12 + k] = SetBit(Yi[12 + k], 1);
		
		for(k=1;k<=4;k++)
			if (GetBit(PCCodeInt[5], (uint)(k-1)) == 0)
				Yi[0 + k] = SetBitTo0(Yi[0 + k], 0);
			else
				Yi[0 + k] = SetBit(Yi[0 + k], 0);
		
		for(k=1;k<=4;k++)
			if (GetBit(PCCodeInt[6], (uint)(k-1)) == 0)
				Yi[4 + k] = SetBitTo0(Yi[4 + k], 0);
			else
				Yi[4 + k] = SetBit(Yi[4 + k], 0);
		
		for(k=1;k<=4;k++)
			if (GetBit(PCCodeInt[7], (uint)(k-1)) == 0)
				Yi[8 + k] = SetBitTo0(Yi[8 + k], 0);
			else
				Yi[8 + k] = SetBit(Yi[8 + k], 0);
		
		for(k=1;k<=4;k++)
			if (GetBit(PCCodeInt[8], (uint)(k-1)) == 0)
				Yi[12 + k] = SetBitTo0(Yi[12 + k], 0);
			else
				Yi[12 + k] = SetBit(Yi[12 + k], 0);
		
		// set the checksums of the checksums
		m1Sum = m2Sum = m3Sum = m4Sum = m5Sum = m6Sum = m7Sum = m8Sum = 0;

		// A 4-bit value from 10 to 15 has bit 3 set, so clearing it leaves one decimal digit, e.g.
		// 13 becomes 5; 8 and 9 are kept.
		for(k=1;k<=28;k++) if (Yi[k] >= 10) Yi[k] = SetBitTo0(Yi[k], 3);
		// m1 folds even Yi[2..20], m2 odd Yi[1..19], m3 all of Yi[1..20], m4 Yi[4,8,12,16,20], and
		// m5 to m8 the blocks Yi[1..5] to Yi[16..20].
		for(k=1;k<=10;k++) m1Sum ^= Yi[2*k];
		for(k=1;k<=10;k++) m2Sum ^= Yi[(k-1)*2+1];
		for(k=1;k<=20;k++) m3Sum ^= Yi[k];
		for(k=1;k<=5;k++) m4Sum ^= Yi[4*k];
		for(k=1;k<=5;k++) m5Sum ^= Yi[k];
		for(k=6;k<=10;k++) m6Sum ^= Yi[k];
		for(k=11;k<=15;k++) m7Sum ^= Yi[k];
		for(k=16;k<=20;k++) m8Sum ^= Yi[k];
		// The checksums go into Yi[21..28]; the loop below may clear their bit 3, which is why
		// CheckActivationNumber compares them with bit 3 masked.
		Yi[21] = m1Sum;
		Yi[22] = m2Sum;
		Yi[23] = m3Sum;
		Yi[24] = m4Sum;
		Yi[25] = m5Sum;
		Yi[26] = m6Sum;
		Yi[27] = m7Sum;
		Yi[28] = m8Sum;
		
		// Clear the carry bits
		
		for(k=1;k<=28;k++) if (Yi[k] >=10) Yi[k] = SetBitTo0(Yi[k], 3);
		
		// Setup return string
		
		for(k=1;k<=28;k++) ret += Yi[k].ToString();

		return ret;
	}

	/// <summary>
	/// Accepts the 34-character hyphenated form: positions 5, 10, 15, 20, 25 and 30 are skipped
	/// unchecked and the other 28 must be digits. The eight checksums are recomputed from Yi[1..20]
	/// and compared with Yi[21..28] ignoring bit 3; the serial and PC code play no part.
	/// </summary>
	public static bool CheckActivationNumber(string ActivationNumber)
	{
		if (ActivationNumber.Length != 34)
		{
			return false;
		}
		
		uint[] Yi = new uint[29];

		try
		{
			int k = 1;
			for(int i = 1; i <= 34; ++i)
				switch(i)
				{
					case  5:
					case 10:
					case 15:
					case 20:
					case 25:
					case 30:
						break;
					default:
						Yi[k] = uint.Parse(ActivationNumber[i-1].ToString());
						k++;
						break;
				}
		}
		catch
		{
			return false;
		}
		

		uint m1Sum;
		uint m2Sum;
		uint m3Sum;
		uint m4Sum;
		uint m5Sum;
		uint m6Sum;
		uint m7Sum;
		uint m8Sum;
		
		m1Sum = m2Sum = m3Sum = m4Sum = m5Sum = m6Sum = m7Sum = m8Sum = 0;
		
		int k1;
		for(k1=1;k1<=10;k1++) m1Sum ^= Yi[2*k1];
		for(k1=1;k1<=10;k1++) m2Sum ^= Yi[(k1-1)*2+1];
		for(k1=1;k1<=20;k1++) m3Sum ^= Yi[k1];
		for(k1=1;k1<=5;k1++) m4Sum ^= Yi[4*k1];
		for(k1=1;k1<=5;k1++) m5Sum ^= Yi[k1];
		for(k1=6;k1<=10;k1++) m6Sum ^= Yi[k1];
		for(k1=11;k1<=15;k1++) m7Sum ^= Yi[k1];
		for(k1=16;k1<=20;k1++) m8Sum ^= Yi[k1];
		
		// Check the line checksums
		
		if (SetBitTo0(m1Sum, 3) != SetBitTo0(Yi[21], 3)) return false;
		if (SetBitTo0(m2Sum, 3) != SetBitTo0(Yi[22], 3)) return false;
		if (SetBitTo0(m3Sum, 3) != SetBitTo0(Yi[23], 3)) return false;
		if (SetBitTo0(m4Sum, 3) != SetBitTo0(Yi[24], 3)) return false;
		if (SetBitTo0(m5Sum, 3) != SetBitTo0(Yi[25], 3)) return false;
		if (SetBitTo0(m6Sum, 3) != SetBitTo0(Yi[26], 3)) return false;
		if (SetBitTo0(m7Sum, 3) != SetBitTo0(Yi[27], 3)) return false;
		if (SetBitTo0(m8Sum, 3) != SetBitTo0(Yi[28], 3)) return false;

		return true;
	}

	static uint[] Bits = new uint[32];
	
	static uint SetBit(uint SetWord, uint BitNum)
	{
		return SetWord | Bits[BitNum];
	}
	
	/// <summary>
	/// Sets the bit, then XORs it away, e.g. 13 with bit 3: 13 | 8 = 13, then 13 ^ 8 = 5.
	/// </summary>
	static uint SetBitTo0(uint SetWord, uint BitNum)
	{
		return (SetBit(SetWord, BitNum) ^ Bits[BitNum]);
	}

	static uint GetBit(uint SetWord, uint BitNum)
	{
		if ((SetWord & Bits[BitNum]) == Bits[BitNum])
			return 1;

		return 0;
	}
    
}
