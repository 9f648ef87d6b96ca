/// <summary>
/// Sizes for a 1080x1920 portrait canvas. sWidth_N and sHeight_N are the width or height divided by
/// N, except sWidth_17 to sWidth_20 and sHeight_17, which are 0.8 to 0.95 of it.
/// </summary>
public static class Constants
{
	public const int singlePack = 10;

	public static int width = 1080;
	public static int height = 1920;

	public static int sWidth_1 = width, sWidth_2 = width / 2, sWidth_3 = width / 3, sWidth_4 = width / 4, sWidth_5 = width / 5;
	public static int sWidth_6 = width / 6, sWidth_7 = width / 7, sWidth_8 = width / 8, sWidth_9 = width / 9, sWidth_10 = width / 10;
	public static int sWidth_11 = width / 11, sWidth_12 = width / 12, sWidth_13 = width / 13, sWidth_14 = width / 14, sWidth_15 = width / 15;
	public static int sWidth_16 = width / 16, sWidth_17 = width * 8 / 10, sWidth_18 = width * 85 / 100, sWidth_19 = width * 9 / 10, sWidth_20 = width * 95 / 100;

	public static int sHeight_3 = height / 3, sHeight_4 = height / 4, sHeight_7 = height / 7, sHeight_9 = height / 9;
	public static int sHeight_11 = height / 11, sHeight_12 = height / 12, sHeight_13 = height / 13, sHeight_17 = height * 8 / 10;

	public static int itemHeight = 150, itemHeight1 = 120, itemHeight2 = 50, itemHeight3 = 40, itemHeight4 = 10, itemHeight5 = 30;
	public static int itemHeight6 = 20, itemHeight7 = 15, itemHeight8 = 6, itemHeight11 = 110, itemHeight12 = 90, itemHeight15 = 200;

	public static int scrollWidth = width * 9 / 10, scrollHeight = height * 3 / 4;

	public static int fontSize1 = 90, fontSize3 = 60, fontSize4 = 50, fontSize5 = 35;
}
