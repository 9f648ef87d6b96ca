/// <summary>
/// One line of Resources/puzzles: category|pack|level|letters|answers|hidden, the word lists split by
/// commas. Hidden words are words the letters make that are not part of the puzzle.
/// </summary>
public class Puzzle
{
	public string cat;
	public string pack;
	public string level;
	public string letters;
	public string[] words;
	public string[] hidden;

	public Puzzle(string line)
	{
		string[] fields = line.Split('|');
		cat = fields[0];
		pack = fields[1];
		level = fields[2];
		letters = fields[3];
		words = fields[4].Split(',');
		hidden = fields[5].Length > 0 ? fields[5].Split(',') : new string[0];
	}
}
