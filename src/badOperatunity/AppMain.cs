/*
 * Entry point: creates the game framework, runs it with the command-line arguments, and disposes
 * of it once Run returns.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Framework;

namespace badOperatunity
{
	public class AppMain
	{
		private static GraphicsContext graphics;
		
		public static void Main (string[] args)
		{
			using(GameFramework f = new GameFramework()) {
				f.Run(args);
			}
		}
	}
}
