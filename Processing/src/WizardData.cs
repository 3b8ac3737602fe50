/*
 * Carries a set of setup values, set together by the constructor: a list of source paths, whether
 * a service is active, and destination paths for movies, TV shows, music and photos.
 */
using System.Collections.Generic;

namespace Processing
{
	public class WizardData
	{
		public WizardData(
			List<string> acolSourcePath,
			bool ablnServiceIsActive,
			string astrMoviesDestinationPath,
			string astrTvShowsDestinationPath,
			string astrMusicDestinationPath,
			string astrPhotosDestinationPath)
		{
			// The list is stored by reference, not copied, so changes the caller makes to it
			// afterwards show through SourcePathList.
			SourcePathList = acolSourcePath;
			ServiceIsActive = ablnServiceIsActive;
			MoviesDestinationPath = astrMoviesDestinationPath;
			TvShowsDestinationPath = astrTvShowsDestinationPath;
			MusicDestinationPath = astrMusicDestinationPath;
			PhotosDestinationPath = astrPhotosDestinationPath;
		}

		#region Properties
		public List<string> SourcePathList { get; set; }
		public bool ServiceIsActive { get; set; }
		public string MoviesDestinationPath { get; set; }
		public string TvShowsDestinationPath { get; set; }
		public string MusicDestinationPath { get; set; }
		public string PhotosDestinationPath { get; set; }
		#endregion
	}
}
