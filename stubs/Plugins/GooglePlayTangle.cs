// Stand-in for Unity IAP's generated GooglePlayTangle (the Google Play store key, compiled with the game's scripts):
// opaque bytes handed to CrossPlatformValidator; nothing decodes them.
namespace UnityEngine.Purchasing.Security
{
    public class GooglePlayTangle
    {
        static readonly byte[] data = { 0x3a, 0x91, 0x5e, 0xc4, 0x07, 0xb2, 0x68, 0xfd, 0x13, 0x8e, 0x47, 0xd9, 0x20, 0x6b, 0xa5, 0xf0 };

        public static byte[] Data()
        {
            return (byte[])data.Clone();
        }
    }
}
