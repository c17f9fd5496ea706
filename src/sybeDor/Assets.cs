/*
 * Holds the game's textures as static fields that any screen can reach once they are loaded.
 * Loading comes in two steps: Preload loads only the menu background, so the opening screen can
 * show early, and Load brings in all the rest. After the opening is over, DisposeOpening releases
 * the menu and cutscene textures, while the gameplay and scoreboard textures stay loaded.
 */
using System;
using Dodge;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Graphics;

namespace sybeDor
{
	public class Assets
	{
		/// <summary>
		/// Set only by Load; Preload leaves it false.
		/// </summary>
		private static bool m_bLoaded = false;
		public Assets() {}

		// Menu Assets
		public static Texture2D 	operaPlayerTexture;
		public static Texture2D 	operaBackgroundTexture;
		public static Texture2D 	coinTexture;
		public static Texture2D 	tomatoTexture;
		public static Texture2D 	vikingHelmetTexture;
		public static Texture2D 	menuBackgroundTexture; //actually an opening screen
		public static Texture2D 	tabTexture; //for instructions

		// Scoreboard Assets
		public static Texture2D 	scoreboardBackground;

		// Opening & Closing Assets
		public static Texture2D 	cutscene1Background;
		public static Texture2D 	cutscene2Background;
		public static Texture2D 	cutscene3Background;
		public static Texture2D 	cutscene4Background;
		public static Texture2D 	playerLoseTexture;


		public static void Preload()
		{
			// The false argument asks for no mipmaps, as in every texture loaded here.
			menuBackgroundTexture = new Texture2D ("/Application/resources/menuBackground.png", false);
		}
		/// <summary>
		/// Load all assets that are not preloaded
		/// </summary>
		public static void Load()
		{
			// Each constructor reads the file at once, so a missing file throws here and leaves
			// m_bLoaded false.
			operaPlayerTexture = new Texture2D ("/Application/resources/operaPlayer.png", false);
			operaBackgroundTexture = new Texture2D("/Application/resources/operaBackground.png", false);
			coinTexture = new Texture2D("/Application/resources/coins.png", false);
			tomatoTexture = new Texture2D("/Application/resources/tomato.png", false);
			vikingHelmetTexture = new Texture2D("/Application/resources/vikingHelmet.png", false);
			tabTexture = new Texture2D("/Application/resources/tab.png", false);
			scoreboardBackground = new Texture2D ("/Application/resources/scoreboardBackground.png", false);
			cutscene1Background = new Texture2D ("/Application/resources/cutscene1.png", false);
			cutscene2Background = new Texture2D ("/Application/resources/cutscene2.png", false);
			cutscene3Background = new Texture2D ("/Application/resources/cutscene3.png", false);
			cutscene4Background = new Texture2D ("/Application/resources/cutscene4.png", false);
			playerLoseTexture = new Texture2D ("/Application/resources/playerLose.png", false);

			m_bLoaded = true;
		}

		public static Boolean IsLoaded()
		{
			// Reports only whether Load has finished, not whether Preload has run.
			return m_bLoaded;
		}
		public static void DisposeOpening()
		{
			// Needs both Preload and Load to have run, because the cutscene textures come from
			// Load; otherwise a Dispose call here meets a null field.
			menuBackgroundTexture.Dispose ();
			// Setting the field to null means any later use fails at once instead of drawing with
			// a disposed texture.
			menuBackgroundTexture = null;
			cutscene1Background.Dispose ();
			cutscene1Background = null;
			cutscene2Background.Dispose ();
			cutscene2Background = null;
			cutscene3Background.Dispose ();
			cutscene3Background = null;
			cutscene4Background.Dispose ();
			cutscene4Background = null;
		}
	}

}
