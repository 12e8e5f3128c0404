/*
 * Camera resolutions, each encoding width and height in one long number.
 */
namespace NorbeVio.Bll.Enums
{
    public enum CameraTargetResolution : long
    {
        /// <summary>
        /// Each value is width × 1,000,000,000 + height, so 640 × 10⁹ + 480 = 640000000480; width
        /// is value / 10⁹ and height is value % 10⁹. Values reach about 3.3 × 10¹², beyond int, so
        /// the backing type is long.
        /// </summary>
        Resolution_640_x_480 = 640000000480,
        Resolution_800_x_480 = 800000000480,
        Resolution_1024_x_768 = 1024000000768,
        Resolution_1280_x_960 = 1280000000960,
        Resolution_1600_x_1200 = 1600000001200,
        Resolution_2048_x_1232 = 2048000001232,
        Resolution_2048_x_1536 = 2048000001536,
        Resolution_2288_x_1712 = 2288000001712,
        Resolution_2560_x_1696 = 2560000001696,
        Resolution_2560_x_1920 = 2560000001920,
        Resolution_2816_x_2112 = 2816000002112,
        Resolution_3264_x_1968 = 3264000001968,
        Resolution_3200_x_2400 = 3200000002400,
        Resolution_3264_x_2448 = 3264000002448
    }
}
