using System;

namespace MinoBex {

	public struct CIP {

		//4 bytes unsigned integer
		internal UInt32 m_Value;

		//copy the integer the ip contains to integer buffer
		internal unsafe void ToBytes(byte* b) {
			*((Int32*)b) = (Int32)(m_Value);
		}
		//copy integer number to integer the ip contains
		internal unsafe void FromBytes(byte* b) {
			// Both methods use host byte order and need four bytes at b; the Int32 cast keeps
			// every bit.
			m_Value = (UInt32)(*((Int32*)b));
		}

		//****************************public area***********************
		public UInt32 UIntValue {
			get {
				return m_Value;
			}
			set {
				m_Value = value;
			}
		}

		public CIP(UInt32 ip) {
			m_Value = ip;
		}

	}

}
