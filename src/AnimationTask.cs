/*
 * Wraps a coroutine in a TaskManager.TaskState, forwarding start, pause and unpause calls to it
 * and relaying its Finished event with the manual flag. Only the two constructors with an
 * autoStart parameter create that task, subscribing TaskFinished before any start; the others
 * leave task null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



    public class AnimationTask : IPlay
    {
        public delegate IEnumerator WaitSecond(float seconds);
        
        private AnimatorState state;
        private string name;
        private RoleType roleType;
        private GameObject obj;
        private bool isDone;

        public TaskManager.TaskState task;

        public WaitSecond waitHandler;
       
        public IEnumerator handler;
        
        /// <summary>
        /// OnEnd returns this same list, so additions through either are shared.
        /// </summary>
        public List<EventDelegate> onFinish = new List<EventDelegate>();
        /// <summary>
        /// This constructor creates no task, so Running, Paused and Start throw, and Begin does
        /// nothing, unless task is assigned later.
        /// </summary>
        public AnimationTask(IEnumerator handler, bool isDone, AnimatorState state, RoleType type, string name)      
        {
            this.handler = handler;
            this.isDone = isDone;
            this.state = state;
            this.roleType = type;
            this.name = name;
        }
    
        public AnimationTask(IEnumerator c, bool autoStart = true)      
        {
            task = TaskManager.TaskState.CreateTask(c);
            // Subscribed before any start, so Finished is wired from the first run.
            task.Finished += TaskFinished;
            if (autoStart)
            {
                Start();
            }
        }
    
        public AnimationTask(AnimatorState state,RoleType roleType,string name, GameObject obj, IEnumerator c, bool autoStart = true)      
        {                   
            this.state = state;
            this.roleType = roleType;
            this.name = name;
            this.obj = obj;
            task = TaskManager.TaskState.CreateTask(c);
            task.Finished += TaskFinished;
            if (autoStart)
            {
                // Begin starts the task just like Start would, since the task exists by this
                // point.
                Begin();
            }
        }         

        /// <summary>
        /// Begin is called here without creating a task, so it starts nothing.
        /// </summary>
        public AnimationTask(AnimatorState state,RoleType roleType,string name, GameObject obj)      
        {                   
            this.state = state;
            this.roleType = roleType;
            this.name = name;
            this.obj = obj;          
            Begin();            
        }

        public AnimationTask(AnimatorState state, RoleType type, string name)
        {          
            this.state = state;
            this.roleType = type;
            this.name = name;
        }

        public bool Running { get { return task.Running; } }
        
        public bool Paused { get { return task.Paused; } }

        // Begins execution of the coroutine
        public void Start()
        {
            task.Start();
        }
        // Discontinues execution of the coroutine at its next yield...
        public void Pause()
        {
            task.Pause();
        }

        public void UnPause()
        {
            task.UnPause();
        }

        /// <summary>
        /// Relays the task's finish to Finished subscribers; the null check skips the call when
        /// there are none.
        /// </summary>
        private void TaskFinished(bool manual)
        {
            if (Finished != null)
            {
                Finished(manual);
            }
        }

        public event FinishedHandler Finished;

        public delegate void FinishedHandler(bool manual);

    
        public void play(AnimatorState state, RoleType type, string name)
        {

        }

        public void play(GameObject obj, AnimatorState state, RoleType type, string name)
        {

        }

        public List<EventDelegate> OnEnd
        {
            get { return onFinish; }
        }

        /// <summary>
        /// Unlike Start, does nothing when no task was created.
        /// </summary>
        public void Begin()
        {
            if (task != null)
            {
                task.Start();
            }
        }
    }
