// Stand-in for Unity IAP's generated AppleTangle (the Apple root certificate, compiled with the game's scripts):
// opaque bytes handed to CrossPlatformValidator; nothing decodes them.
namespace UnityEngine.Purchasing.Security
{
    public class AppleTangle
    {
        static readonly byte[] data = { 0xc2, 0x19, 0x7f, 0x0b, 0xe6, 0x54, 0x3d, 0xa8, 0x91, 0x2e, 0xb7, 0x60, 0x4f, 0xd3, 0x08, 0x9a };

        public static byte[] Data()
        {
            return (byte[])data.Clone();
        }
    }
}
