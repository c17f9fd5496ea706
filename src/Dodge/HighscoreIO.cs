using System;
using System.IO;

namespace Dodge
{
	public class HighscoreIO
	{
		
		private static int MAX_HIGHSCORES = 100;
		public static int[] m_pHighscores = new int[MAX_HIGHSCORES+1];
		public static string[] m_pHighscoresDateTime = new string[MAX_HIGHSCORES];
		private static int m_iNumHighscores;
		
		public HighscoreIO ()
		{
			m_iNumHighscores = 0;
		}
		
		public static void Load()
		{
			StreamReader str = null;
			try
			{
				string hsfile = "/Documents/Highscores/hs.txt";
				
				try
				{
					str = new StreamReader(hsfile);
				}
				catch(Exception e)
				{
					// create directory
					Directory.CreateDirectory("/Documents/Highscores");
					
					// create file
					File.Create(hsfile).Close();
					
					// save
					Save();
					
					//and load again
					str = new StreamReader(hsfile);
				}
				
				// read Highscores
				int i = 0;
				while(str.Peek() >= 0)
				{
					m_pHighscores[i] = Convert.ToInt32(str.ReadLine());
					
					// read in datetime
					m_pHighscoresDateTime[i] = str.ReadLine();
					
					m_iNumHighscores++;
					i++;
				}
				
				m_pHighscores[i] = -1; // terminate end of array
				
				str.Close();
			}
			catch(Exception e)
			{
				Console.WriteLine(e.ToString());
				if(str != null) str.Close();
			}
		}

		public static void AddHighScores(int iNewHighscore)
		{
			//make sure you copy the displayhighscore and datetime in one go ( as in bubble sort the values to be sorted would be carried too!) 
			//copy current displayhighscore and datetimes

			for(int i = 0 ; i < MAX_HIGHSCORES; i++)
			{
				// reached end of array - highscore must be at the end
				if(m_pHighscores[i] == -1)
				{
					m_pHighscores[i] = iNewHighscore;
					m_pHighscores[i+1] = -1;
					m_pHighscoresDateTime[i] = DateTime.Now.ToString();
					
					// update number of highscores
					m_iNumHighscores++;
					
					break;
				}
				else
				// traverse through to find where to put highscore
				if(iNewHighscore > m_pHighscores[i])
				{
					// find max highscore index
					int iMaxScoreIndex = Math.Min(m_iNumHighscores, MAX_HIGHSCORES - 1);
				
					// start at the end of array and move back until you get to the hs index to write at
					// shifting all values along
					int j = iMaxScoreIndex;
					while(j > i)
					{
						// write hs and date to one up
						m_pHighscores[j] = m_pHighscores[j-1];
						m_pHighscoresDateTime[j] = m_pHighscoresDateTime[j-1];
						
						j--;
					}
					
					// now j is where to write score
					m_pHighscores[i] = iNewHighscore;
					m_pHighscoresDateTime[i] = DateTime.Now.ToString();
					
					// update number of highscores
					m_iNumHighscores++;
					// what if we have over 100 highscores?
					m_iNumHighscores = Math.Min(m_iNumHighscores, MAX_HIGHSCORES);
					m_pHighscores[m_iNumHighscores] = -1; // mark end of array
					
					break;
				}
			}
			

		}
		
		public static void Save()
		{
			string hsfile = "/Documents/Highscores/hs.txt";
			StreamWriter sw = new StreamWriter(hsfile);
			
			for(int i = 0; i < m_iNumHighscores; i++)
			{
				sw.Write(m_pHighscores[i] + "\n");
				sw.Write(m_pHighscoresDateTime[i] + "\n"); // write datetime
			}
			sw.Close();
		}
	}
}
