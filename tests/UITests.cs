/*
 * Checks panels and the tutorial flow through events, touches and clicks. The tests cover tutorial
 * flags in PlayerPrefs, the guide config's triggers and step commands, single triggers, and
 * opening and closing panels with their mask, sound and back handling. They also cover IAP tabs,
 * guide pages, world UI markers and layout helpers. Results are read from active children, panel
 * names, event payloads or PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HedgehogTeam.EasyTouch;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class UITests
    {
        /// <summary>
        /// Holds one guide, id 2, started by a CheckBtnEnableTrigger; its first step shows the line
        /// hello and its second shows bye. The test expects the first step to end on the word hello
        /// and the second on a screen touch. Single quotes become double quotes before the file is
        /// written.
        /// </summary>
        const string TestGuide = "[{'id':2,'triggers':[{'type':'SydaTia.Game.CheckBtnEnableTrigger'}],'steps':["
            + "{'commands':[{'type':'SydaTia.Game.ShowGuideLineCommand','params':['true','hello']},{'type':'SydaTia.Game.FasterBoxCommand'}]},"
            + "{'commands':[{'type':'SydaTia.Game.ShowGuideLineCommand','params':['true','bye']},{'type':'SydaTia.Game.ScreenTouchCommand'}]}]}]";

        static bool[] ActiveChildren(string path, params string[] names)
        {
            Transform root = GameObject.Find(path).transform;
            // Reads each named child's own activeSelf flag, in the order given, not whether its
            // parents are active.
            return names.Select(n => root.Find(n).gameObject.activeSelf).ToArray();
        }

        [Fact]
        public void FirstTapFinishesTheTapTutorialForGood()
        {
            string folder = Scene.Start();
            Assert.Equal(0, PlayerPrefs.GetInt("guide_1"));
            EasyTouch.Touch(new Vector2(540, 1400));
            Assert.Equal(1, PlayerPrefs.GetInt("guide_1"));
            // PlayerPrefs.json sits in the save folder, so restarting from that folder must keep
            // the flag.
            Engine.Quit();
            Scene.Start(folder);
            Assert.Equal(1, PlayerPrefs.GetInt("guide_1"));
        }

        [Fact]
        public void GuideStepsStartOnTheirTriggerAndEndByTheirCommands()
        {
            string file = AppContext.BaseDirectory + "Resources/Config/guide.json";
            string shipped = File.ReadAllText(file);
            try
            {
                // The shipped guide.json in the output folder is replaced for this test and
                // written back in finally, even when an assertion fails.
                File.WriteAllText(file, TestGuide.Replace('\'', '"'));
                Scene.Start();
                var shown = new List<object[]>();
                TSingleton<EventSystem>.S.Register(EventID.ShowGuideLine, (key, args) => shown.Add(args));
                TSingleton<EventSystem>.S.Send(EventID.AddWord, "hello");
                EasyTouch.Touch(new Vector2(540, 1400));
                // Before UnLockPicBtn fires the trigger, neither the word nor a touch shows a
                // guide line.
                Assert.Empty(shown);
                TSingleton<EventSystem>.S.Send(EventID.UnLockPicBtn);
                Assert.Equal(new object[] { true, "hello" }, shown.Single());
                TSingleton<EventSystem>.S.Send(EventID.AddWord, "other");
                Assert.Single(shown);
                TSingleton<EventSystem>.S.Send(EventID.AddWord, "hello");
                // Only the matching word ends step one: the line is hidden with false, then step
                // two shows bye.
                Assert.Equal(new object[] { false }, shown[1]);
                Assert.Equal(new object[] { true, "bye" }, shown.Last());
                Assert.Equal(0, PlayerPrefs.GetInt("guide_2"));
                EasyTouch.Touch(new Vector2(540, 1400));
                // guide_2 becomes 1 only when the touch ends the last step; words sent after that
                // show nothing.
                Assert.Equal(1, PlayerPrefs.GetInt("guide_2"));
                Assert.Equal(new object[] { false }, shown.Last());
                int count = shown.Count;
                TSingleton<EventSystem>.S.Send(EventID.AddWord, "bye");
                Assert.Equal(count, shown.Count);
            }
            finally
            {
                File.WriteAllText(file, shipped);
            }
        }

        [Fact]
        public void ChanceTriggerReportsReadyOnceAndTaskTriggerNeverReady()
        {
            Scene.Start();
            var chance = new List<bool>();
            var task = new List<bool>();
            // ChanceAddTrigger must report ready once over two WheelChanceChanged events, while
            // TaskStartTrigger with parameter 3 reports false on each OnTaskAdd.
            new ChanceAddTrigger().Start((ready, trigger) => chance.Add(ready));
            var taskTrigger = new TaskStartTrigger();
            taskTrigger.SetParam(new object[] { "3" });
            taskTrigger.Start((ready, trigger) => task.Add(ready));
            for (int i = 0; i < 2; i++)
            {
                TSingleton<EventSystem>.S.Send(EventID.WheelChanceChanged);
                TSingleton<EventSystem>.S.Send(EventID.OnTaskAdd);
            }
            Assert.Equal(new[] { true }, chance);
            Assert.Equal(new[] { false, false }, task);
        }

        [Fact]
        public void ShopOpensOverItsMaskAndHidesOnCloseOrItsOwnBack()
        {
            Scene.Start();
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.ShopPanel);
            // Panels are listed in hierarchy order, so the mask must come just before the shop.
            Assert.Equal(new[] { "MaskPanel", "ShopPanel" }, Scene.Panels().TakeLast(2));
            Scene.Click("UIRoot/ShopPanel/Close");
            Assert.Equal("sound_cancel", GameObject.Find("AudioMgr").GetComponent<AudioSource>().clip.name);
            Scene.Run(20);
            Assert.DoesNotContain("ShopPanel", Scene.Panels());
            Assert.DoesNotContain("MaskPanel", Scene.Panels());
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.ShopPanel);
            // A back event carrying the gaming panel's id must leave the shop open; Escape closes
            // it.
            TSingleton<EventSystem>.S.Send(EventID.OnManagedBack, (int)UIID.GamingPanel);
            Scene.Run(20);
            Assert.Contains("ShopPanel", Scene.Panels());
            Engine.PressKey(KeyCode.Escape);
            Scene.Run(20);
            Assert.DoesNotContain("ShopPanel", Scene.Panels());
        }

        [Fact]
        public void IAPPanelSwitchesTabsAndCloses()
        {
            Scene.Start();
            var iap = (IAPPanel)TMonoSingleton<UIMgr>.S.OpenPanel(UIID.IAPPanel);
            var member = GameObject.Find("UIRoot/IAPPanel/Tabs/Member").GetComponent<Toggle>();
            int changes = 0;
            // The listener counts changes. ChangeToggle(1) must switch Member on with exactly one
            // event, because isOn fires only when the value changes.
            member.onValueChanged.AddListener(on => changes++);
            iap.ChangeToggle(1);
            Assert.True(member.isOn);
            Assert.Equal(1, changes);
            Scene.Click("UIRoot/IAPPanel/Close");
            Scene.Run(1);
            Assert.DoesNotContain("IAPPanel", Scene.Panels());
        }

        [Fact]
        public void GuideWordsPanelStepsThroughItsPagesThenCloses()
        {
            Scene.Start();
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.GuideWordsPanel);
            string pages = "UIRoot/GuideWordsPanel/Pages";
            Assert.Equal(new[] { true, false, false }, ActiveChildren(pages, "P0", "P1", "P2"));
            // A click on the mask moves from page 0 to page 1. The Ok buttons then step on, and
            // the last one closes the panel and sets ps_lottery_guide.
            Scene.Click("UIRoot/GuideWordsPanel/Mask");
            Assert.Equal(new[] { false, true, false }, ActiveChildren(pages, "P0", "P1", "P2"));
            Scene.Click(pages + "/P1/Ok");
            Assert.Equal(new[] { false, false, true }, ActiveChildren(pages, "P0", "P1", "P2"));
            Scene.Click(pages + "/P2/Ok");
            Scene.Run(20);
            Assert.DoesNotContain("GuideWordsPanel", Scene.Panels());
            Assert.Equal(1, PlayerPrefs.GetInt("ps_lottery_guide"));
        }

        [Fact]
        public void WorldUIShowsBallLifeGuideAndCancelCircle()
        {
            Scene.Start();
            WorldUIPanel world = WorldUIPanel.S;
            world.SetBallLife(new GameObject("Ball").transform, 2);
            // A life count of 2 shows the first two of the three markers.
            Assert.Equal(new[] { true, true, false }, ActiveChildren("UIRoot/WorldUIPanel/Life", "L0", "L1", "L2"));
            Transform life = GameObject.Find("UIRoot/WorldUIPanel/Life").transform;
            Scene.Run(20);
            // After 20 frames the life group has grown to full scale; HideBallLife(true) sets it
            // to zero at once.
            Assert.Equal(Vector3.one, life.localScale);
            world.HideBallLife(true);
            Assert.Equal(Vector3.zero, life.localScale);
            world.SetGuide();
            Assert.Equal(new[] { true, true, true }, ActiveChildren("UIRoot/WorldUIPanel/Guide", "Hand", "Point", "Line"));
            world.HideGuide();
            Assert.Equal(new[] { false, false, false }, ActiveChildren("UIRoot/WorldUIPanel/Guide", "Hand", "Point", "Line"));
            world.SetCtrlCircle(new Vector2(100, 100));
            // The circle is placed at (100, 100). A release at (140, 140), about 56.6 away, is not
            // a cancel, while one at (100, 158), 58 away, is; the circle is set again before each
            // check.
            Assert.False(world.HideCtrlCircle(new Vector2(140, 140)));
            world.SetCtrlCircle(new Vector2(100, 100));
            Assert.True(world.HideCtrlCircle(new Vector2(100, 158)));
        }

        [Fact]
        public void UIHelpersCenterScaleBitmapTextAndPreloadTheButtonSound()
        {
            Scene.Start();
            Assert.Single(Scene.Active<CommonResModule>());
            Assert.IsType<AudioClip>(TSingleton<ResHolder>.S.loader.LoadSync("sound_button"));
            var img = new GameObject("Icon").AddComponent<Image>();
            img.sprite = Resources.Load<Sprite>("circle_01");
            var text = new GameObject("Label").AddComponent<Text>();
            text.text = "abcd";
            text.fontSize = 50;
            // Text.preferredWidth here counts half the font size per character, so abcd at size 50
            // is 100 wide; with a gap of 10, the image goes to x -55 and the text to x -13.
            UICenterHelper.CenterImageWithText(img, text, 10);
            Assert.Equal(-55f, img.transform.localPosition.x);
            Assert.Equal(-13f, text.transform.localPosition.x);
            var bitmap = new GameObject("Bitmap");
            var label = bitmap.AddComponent<Text>();
            label.font = new Font { dynamic = false, lineHeight = 64 };
            label.fontSize = 32;
            bitmap.AddComponent<BitmapFontScaling>();
            Scene.Run(1);
            // A font that is not dynamic, with line height 64 at font size 32, must be scaled by
            // 32 / 64 = 0.5 after one frame.
            Assert.Equal(0.5f, bitmap.transform.localScale.x);
        }
    }
}
