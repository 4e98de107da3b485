/*
 * Bit-flag constants in which each anchor is one bit of a ushort, and edge values use only the top
 * three bits.
 */
namespace PELRETIX.Data{
	public static class Constants{
		//Edge 1 Anchors
		public const ushort anchor1 = 0x0001;
		public const ushort anchor2 = 0x0002;
		public const ushort anchor3 = 0x0004;
		public const ushort anchor4 = 0x0008;
		public const ushort anchor5 = 0x0010;
		public const ushort anchor6 = 0x0020;
		public const ushort anchor7 = 0x0040;
		public const ushort anchor8 = 0x0080;
		//Edge 2 Anchors
		public const ushort anchor9 = 0x0100;

		/// <summary>
		/// 8191 is 0x1FFF, the low 13 bits, so it spans anchor1 to anchor9 plus four unnamed bits.
		/// </summary>
		public const ushort allAnchors = 8191;
		//including Edges:
		public const ushort edge1p = 0xA000;
		public const ushort edge2p = 0x8000;
		public const ushort edge1n = 0x6000;
		public const ushort edge2n = 0x4000;
	}
}
