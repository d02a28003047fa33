/*
 * Base for tutorial steps. Each step holds its tutorial data and UI references, reacts to events
 * in OnEvent, rechecks or resumes in Exception and may set itself up in Init. It completes through
 * Execute, which sends an ExecutedTutorial carrying the tutorial ID.
 */
using RALNEZO.Content.Flyweight;
using Flyweight = RALNEZO.Content.Flyweight;
using UnityEngine;

namespace RALNEZO.Tutorial.Actions
{
    public abstract class TutorialActionBase
    {
        protected Flyweight.Tutorial tutorial;
        protected UIPanel panel;
        protected Transform holder;
        protected UIArrow uiArrow;
        /// <summary>
        /// Set by subclass checks when the tutorial data cannot be used; their Exception then
        /// terminates the tutorial.
        /// </summary>
        protected bool isCritical;

        public abstract void Exception();
        public abstract void OnEvent(IEvent iEvent);

        public virtual void Init() { }

        /// <summary>
        /// True when there is no tutorial data or its ID is empty.
        /// </summary>
        protected bool isNullOrEmpty()
        {
            return null == tutorial || string.IsNullOrEmpty(tutorial.ID);
        }
        protected virtual void Execute()
        {
            ExecutedTutorial td = ExecutedTutorial.Instance();
            td.ID = this.tutorial.ID;
            td.Execute();
        }

        /// <summary>
        /// Execute reads tutorial.ID, so it has to run before Dispose clears the references.
        /// </summary>
        public void Dispose()
        {
            this.tutorial = null;
            this.panel = null;
            this.holder = null;
            this.uiArrow = null;
        }
    }
}
