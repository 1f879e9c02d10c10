/*
 * Skinning base: subclasses override OnSkinUI to apply skinData, which runs on Awake and on
 * UpdateSkinUI.
 */
using UnityEngine;

namespace FlexibleUI{

    [ExecuteInEditMode]
    public class FlexibleUIBase : MonoBehaviour{
        public FlexibleUIData skinData;
        protected virtual void OnSkinUI(){}

        public virtual void Awake(){
            OnSkinUI();
        }
        public virtual void UpdateSkinUI(){
            OnSkinUI();
        }
    }
}
