// One line of a string table: an id and its text.

public class Strings
{
    public int id;
    public string txt;
}
