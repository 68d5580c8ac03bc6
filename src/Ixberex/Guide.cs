/*
 * Runs tutorial guides described in the Config/guide JSON resource. Each guide not yet marked done
 * in PlayerPrefs builds its trigger objects by class name. Once every trigger reports ready, it
 * stops them and runs its steps in order. Each step creates its command objects, passes their
 * parameters (an "@Panel/path" string becomes a UINodeFinder) and starts them. The first command
 * to call FinishStep finishes every command of that step and moves on. After the last step the
 * guide stores guide_<id> = 1, so later launches skip it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace Ixberex
{
    public interface ITrigger
    {
        bool isReady { get; }

        void SetParam(object[] param);

        /// <summary>
        /// The trigger reports through the callback given here, passing its readiness and itself.
        /// </summary>
        void Start(Action<bool, ITrigger> l);

        void Stop();
    }

    public interface IUINodeFinder
    {
        Transform FindNode();
    }

    public class UINodeFinder : IUINodeFinder
    {
        private string m_PanelName;
        private string m_Path;

        public UINodeFinder(string panelName, string path)
        {
            m_PanelName = panelName;
            m_Path = path;
        }

        public Transform FindNode()
        {
            // The panel is found by object name. A closed panel or a wrong path makes FindNode
            // return null.
            AbstractPanel panel = TMonoSingleton<UIMgr>.S.FindPanel(m_PanelName);
            return panel == null ? null : panel.transform.Find(m_Path);
        }
    }

    public abstract class AbstractGuideCommand
    {
        /// <summary>
        /// Guide sets this for every command of a step before starting it, and FinishStep calls it
        /// directly.
        /// </summary>
        internal Action stepFinishListener;

        public abstract void SetParam(object[] pv);

        public void Start()
        {
            OnStart();
        }

        public void Finish(bool forceClean)
        {
            OnFinish(forceClean);
        }

        protected abstract void OnStart();

        protected abstract void OnFinish(bool forceClean);

        protected void FinishStep()
        {
            stepFinishListener();
        }
    }

    public class GuideMgr : TSingleton<GuideMgr>
    {
        private class ClassConfig
        {
            public string type;
            /// <summary>
            /// An empty default lets configs without params still pass an array to SetParam.
            /// </summary>
            public string[] @params = new string[0];
        }

        private class StepConfig
        {
            public List<ClassConfig> commands;
        }

        private class GuideConfig
        {
            public int id;
            /// <summary>
            /// A guide with no triggers passes CheckTriggers at once, since 0 ready is not less
            /// than 0.
            /// </summary>
            public List<ClassConfig> triggers = new List<ClassConfig>();
            public List<StepConfig> steps;
        }

        private class Guide
        {
            private GuideConfig m_Config;
            private List<ITrigger> m_Triggers;
            private HashSet<ITrigger> m_ReadyTriggers = new HashSet<ITrigger>();
            private List<AbstractGuideCommand> m_Commands;
            /// <summary>
            /// -1 means the guide is still waiting on triggers; 0 or above means steps are running,
            /// which also stops any further trigger checks.
            /// </summary>
            private int m_Step = -1;

            public Guide(GuideConfig config)
            {
                m_Config = config;
                // Triggers line up with config entries by index, which the SetParam loop relies
                // on.
                m_Triggers = config.triggers.ConvertAll(trigger => (ITrigger)Create(trigger.type));
                for (int i = 0; i < m_Triggers.Count; i++)
                {
                    m_Triggers[i].SetParam(config.triggers[i].@params);
                }
            }

            public void Start()
            {
                foreach (ITrigger trigger in m_Triggers)
                {
                    trigger.Start(OnTriggerReport);
                }
                // Checking once after starting lets a guide begin immediately when it has no
                // triggers or when every trigger reported ready during Start.
                CheckTriggers();
            }

            private void OnTriggerReport(bool ready, ITrigger trigger)
            {
                if (ready)
                {
                    m_ReadyTriggers.Add(trigger);
                }
                else
                {
                    m_ReadyTriggers.Remove(trigger);
                }
                CheckTriggers();
            }

            private void CheckTriggers()
            {
                // Every trigger must be ready at once. A trigger that reports false leaves the
                // set, and the guide waits again.
                if (m_Step >= 0 || m_ReadyTriggers.Count < m_Triggers.Count)
                {
                    return;
                }
                foreach (ITrigger trigger in m_Triggers)
                {
                    trigger.Stop();
                }
                NextStep();
            }

            private void NextStep()
            {
                m_Step++;
                // With 3 steps, indices 0, 1 and 2 run commands, and the call that reaches 3 marks
                // the guide done.
                if (m_Step == m_Config.steps.Count)
                {
                    PlayerPrefs.SetInt("guide_" + m_Config.id, 1);
                    PlayerPrefs.Save();
                    return;
                }
                // A local copy is made so each listener closure keeps its own step number instead
                // of the changing field.
                int step = m_Step;
                List<ClassConfig> configs = m_Config.steps[step].commands;
                m_Commands = configs.ConvertAll(command => (AbstractGuideCommand)Create(command.type));
                for (int i = 0; i < m_Commands.Count; i++)
                {
                    m_Commands[i].SetParam(Array.ConvertAll(configs[i].@params, ToCommandParam));
                    m_Commands[i].stepFinishListener = () => OnStepFinish(step);
                }
                foreach (AbstractGuideCommand command in m_Commands)
                {
                    command.Start();
                }
            }

            private void OnStepFinish(int step)
            {
                // Reports from commands of an earlier step are ignored. This also covers a second
                // command of the same step finishing after the step has already moved on,
                // including past the last step.
                if (step != m_Step)
                {
                    return;
                }
                foreach (AbstractGuideCommand command in m_Commands)
                {
                    // Every command of the step gets Finish(false), including the one that
                    // reported.
                    command.Finish(false);
                }
                NextStep();
            }
        }

        public void StartGuideTrack()
        {
            string text = Resources.Load<TextAsset>("Config/guide").text;
            foreach (GuideConfig config in JsonConvert.DeserializeObject<List<GuideConfig>>(text))
            {
                // GetInt returns 0 for a missing key, so guides never seen before run.
                if (PlayerPrefs.GetInt("guide_" + config.id) != 1)
                {
                    new Guide(config).Start();
                }
            }
        }

        private static object Create(string className)
        {
            // The name must be one that Assembly.GetType resolves, such as a full namespace name.
            // First throws if no loaded assembly has the type.
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(assembly => assembly.GetType(className)).First(found => found != null);
            return Activator.CreateInstance(type);
        }

        private static object ToCommandParam(string param)
        {
            if (!param.StartsWith("@"))
            {
                return param;
            }
            // The string splits at the first slash: "@GamingPanel/Top/Button" gives panel
            // "GamingPanel" and path "Top/Button". Strings without "@" pass through unchanged.
            int slash = param.IndexOf('/');
            return new UINodeFinder(param.Substring(1, slash - 1), param.Substring(slash + 1));
        }
    }
}
