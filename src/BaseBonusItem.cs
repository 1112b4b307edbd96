/*
 * Empty virtual hooks for bonus entries. BonusPanel calls IsNewDay, then OnInit, OnOpen, OnClose
 * and BeforeDestroy.
 */
using UnityEngine;

namespace SydaTia.Game {
    public class BaseBonusItem : MonoBehaviour {

        public virtual void OnInit() {

        }

        public virtual void OnOpen() {

        }

        public virtual void OnClose() {

        }

        public virtual void BeforeDestroy() {

        }

        public virtual void IsNewDay(bool isnewDay) {

        }

    }
}
