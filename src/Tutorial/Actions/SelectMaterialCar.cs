/*
 * Decides how the material-car selection step resumes, based on the player's vehicle count and the
 * garage list. With no vehicles, or with two or more but no garage list, the tutorial is
 * terminated. With exactly one vehicle, or when the list holds no element tagged with this
 * tutorial's ID, it sets ignore.SynthsisCar and shows an NPC message. That flag makes
 * SynthesisStart and SynthesisEnd complete at once. Otherwise the step is activated; OnEvent is
 * empty, so no event completes it here.
 */
using RALNEZO.Content.Flyweight;
using Flyweight = RALNEZO.Content.Flyweight;
using UnityEngine;

namespace RALNEZO.Tutorial.Actions
{
    public class SelectMaterialCar : TutorialActionBase
    {
    
        public SelectMaterialCar(Flyweight.Tutorial fly, UIPanel tutorialPanel, Transform rootHolder, UIArrow arrow)
        {
            this.tutorial = fly;
            this.panel = tutorialPanel;
            this.holder = rootHolder;
            this.uiArrow = arrow;
        }
        
        public override void OnEvent(IEvent iEvent)
        {
        }

        public override void Exception()
        {
            // Counts 0 and 1 are handled here; 2 or more go on to the garage checks.
            if (Content.Instance.Bag.Vehicle.Inst.Count <= 1)
            {
                if (0 == Content.Instance.Bag.Vehicle.Inst.Count)
                {
                    TerminateTutorial td = TerminateTutorial.Instance();
                    td.ID = this.tutorial.ID;
                    td.type = this.tutorial.type;
                    td.exceptionPos = "SelectMaterialCar";
                    td.Execute();
                }
                else
                {
                    Singleton<TutorialProcess>.Inst.ignore.SynthsisCar = true;
                    string message = "You Synthesized Vehicle. Start next step...";
                    // Empty npcImage skips the portrait load; the dialog's skip button later
                    // reports this tutorial ID as executed.
                    NPCDialog.Inst.Open(this.tutorial.ID, string.Empty, message, panel.depth, holder);
                }
            }
            else if (null == GarageVehicleList.Inst)
            {
                TerminateTutorial td = TerminateTutorial.Instance();
                td.ID = this.tutorial.ID;
                td.type = this.tutorial.type;
                td.exceptionPos = "SelectMaterialCar";
                td.Execute();
            }
            else
            {
                bool isRegister = false;
                UITutorialElement[] elements = GarageVehicleList.Inst.GetComponentsInList<UITutorialElement>();
                // Looks for a list element carrying this tutorial's ID; the first match is enough.
                foreach (UITutorialElement elem in elements)
                {
                    if (0 == elem.ID.CompareTo(this.tutorial.ID))
                    {
                        isRegister = true;
                        break;
                    }
                }
                
                if (isRegister)
                {
                    ActivateTutorial at = ActivateTutorial.Instance();
                    at.ID = this.tutorial.ID;
                    at.type = this.tutorial.type;
                    at.Execute();
                }
                else
                {
                    Singleton<TutorialProcess>.Inst.ignore.SynthsisCar = true;
                    string message = "You Synthesized Vehicle. Start next step...";
                    NPCDialog.Inst.Open(this.tutorial.ID, string.Empty, message, panel.depth, holder);
                }
            }
        }
    }
}
