/*
 * Checks that each music cue component starts its AudioSource only once its own delay has passed,
 * and that a zero time scale keeps it silent.
 */
using System;
using UnityEngine;
using Xunit;

public class MusicCueTests : EngineTest
{
    [Theory]
    [InlineData(typeof(waitforseconds), 6.52f)]
    [InlineData(typeof(Wait_for_seconds_2), 6.05f)]
    [InlineData(typeof(comix_music_delay), 7.1f)]
    public void CuePlaysItsMusicAfterItsDelay(Type cue, float delay)
    {
        var music = new GameObject("music", typeof(AudioSource), cue).GetComponent<AudioSource>();
        // Stopping 0.05 s short of the delay and then running 0.1 s more brackets the start: for
        // 6.52 the music must be silent at 6.47 and playing by 6.57.
        Engine.Run(delay - 0.05f, 0.05f);
        Assert.False(music.isPlaying);
        Engine.Run(0.1f, 0.05f);
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void CueWaitsWhileTimeIsStopped()
    {
        Time.timeScale = 0f;
        var music = new GameObject("music", typeof(AudioSource), typeof(waitforseconds)).GetComponent<AudioSource>();
        Engine.Run(10f);
        Assert.False(music.isPlaying);
    }
}
