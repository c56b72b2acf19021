// Stand-in for ZXing.Mobile, the phone's camera barcode scanner: Scan decodes the frame the host put
// before the camera (32-bit BGRA pixels) with ZXing.Net's reader under the options passed, and answers
// null when nothing decodes.
using System.Collections.Generic;
using System.Threading.Tasks;
using ZXing.Common;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public bool? AutoRotate { get; set; }
        public bool? TryHarder { get; set; }
        public bool TryInverted { get; set; }
        public List<BarcodeFormat> PossibleFormats { get; set; } = new List<BarcodeFormat>();
    }

    public interface IMobileBarcodeScanner
    {
        Task<Result> Scan(MobileBarcodeScanningOptions options);
    }

    public class MobileBarcodeScanner : IMobileBarcodeScanner
    {
        byte[] pixels;
        int width;
        int height;

        /// <summary>
        /// Puts a frame of 32-bit BGRA pixels before the camera; null takes it away.
        /// </summary>
        public void ShowFrame(byte[] bgraPixels, int frameWidth, int frameHeight)
        {
            pixels = bgraPixels;
            width = frameWidth;
            height = frameHeight;
        }

        public Task<Result> Scan(MobileBarcodeScanningOptions options)
        {
            if (pixels == null)
                return Task.FromResult<Result>(null);
            var reader = new BarcodeReaderGeneric
            {
                AutoRotate = options.AutoRotate ?? false,
                Options = new DecodingOptions { PossibleFormats = options.PossibleFormats, TryHarder = options.TryHarder ?? false, TryInverted = options.TryInverted }
            };
            return Task.FromResult(reader.Decode(new RGBLuminanceSource(pixels, width, height, RGBLuminanceSource.BitmapFormat.BGRA32)));
        }
    }
}
