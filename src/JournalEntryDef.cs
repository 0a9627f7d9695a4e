/*
 * Holds a journal entry's id and its pages in the order addPage receives them.
 */
using System.Collections.Generic;

public class JournalEntryDef
{
    public string id;

    public List<JournalPage> listPages = new List<JournalPage>();
	
	public JournalEntryDef(string id)
	{
        this.id = id;
	}

	public void addPage(JournalPage page)
	{
		listPages.Add(page);
	}	
	
};
