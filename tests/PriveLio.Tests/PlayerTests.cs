/*
 * The start as the Player runs it (Director's Awake and Start, the Unity scene load through the
 * scene table, the migrated preference) and Intro's two ways on: a tap (which stops the pending
 * timer by name) and its five-second timer.
 */
using System;
using System.IO;
using Player;
using UnityEngine.Hosting;
using Xunit;

public class PlayerTests
{
	static Session Started(string prefs = null)
	{
		var session = new Session(TestGame.NewSave(prefs));
		session.Start();
		session.Run("frames 120");
		return session;
	}

	[Fact]
	public void DirectorStartsTheGameKeepsItselfAndMigratesReceiveDaily()
	{
		Session s = Started("{\"ReceiveDaily\": 0}");
		string show = s.Run("show");
		Assert.StartsWith("Director (0, 0, 0)", show);
		Assert.Contains("\nIntro (0, 0, 0)", show);
		Assert.Contains("\nMenuScene (0, 0, 0)", show);
		string prefs = s.Run("prefs");
		Assert.Contains("ReceiveNotification=0", prefs);
		Assert.DoesNotContain("ReceiveDaily", prefs);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void IntroShowsLineOneThenLineTwoOnATapAndClosesFiveSecondsLater()
	{
		Session s = Started();
		s.Run("send Intro SetMessage");
		s.Run("wait 3");
		Assert.Contains("text \"Jenny! The marshmallow is stealing candy and running away!\"", s.Run("show Intro"));
		s.Run("send Intro OnClickNext");
		Assert.Contains("text \"Don't worry Barry.\\nLeave it to me!\"", s.Run("show Intro"));
		s.Run("wait 4.9");
		Assert.Contains("Leave it to me!", s.Run("show Intro"));
		s.Run("wait 0.2");
		Assert.Equal("no active object Intro\n", s.Run("show Intro").Replace("\r", ""));
		Assert.Empty(Host.Errors);
	}
}
