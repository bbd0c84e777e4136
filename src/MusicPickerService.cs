/// <summary>
/// Support values for repeating a song.
/// </summary>
public enum MP_MusicRepeatMode 
{
	/// <summary>
	/// Default repeat mode.
	/// </summary>
	Default,
	
	/// <summary>
	/// No repeat.
	/// </summary>
	None,
	
	/// <summary>
	/// Repeat one song.
	/// </summary>
	One,
	
	/// <summary>
	/// Repeat all songs.
	/// </summary>
	All
}

/// <summary>
/// Support values for shuffling music.
/// </summary>
public enum MP_MusicShuffleMode 
{
	/// <summary>
	/// Default shuffle mode.
	/// </summary>
	Default,
	
	/// <summary>
	/// No shuffling.
	/// </summary>
	Off,
	
	/// <summary>
	/// Shuffle songs.
	/// </summary>
	Songs,
	
	/// <summary>
	/// Shuffle albums.
	/// </summary>
	Albums
}

/// <summary>
/// Support values for music playback state.
/// </summary>
public enum MP_MusicPlaybackState 
{
	/// <summary>
	/// The playback state stopped.
	/// </summary>
	Stopped,
	
	/// <summary>
	/// The playback state playing.
	/// </summary>
	Playing,
	
	/// <summary>
	/// The playback state paused.
	/// </summary>
	Paused,
	
	/// <summary>
	/// The playback state was interrupted.
	/// </summary>
	MPMInterrupted,
	
	/// <summary>
	/// The playback state seeking forward.
	/// </summary>
	SeekingForward,
	
	/// <summary>
	/// The playback state seeking backward.
	/// </summary>
	SeekingBackward
}
